/*
 * FillList rebuilds the rows from the contacts on every change to the search text. Each row keeps
 * its contact's index in Tag and takes its tick from the ticked set. OnItemChecked keeps that set
 * in step with the user's clicks, but not while a refill is under way. OnOkClick turns the ticked
 * indexes into the output lists. Because ticks live in the set and not in the rows, a contact
 * ticked and then hidden by the search stays chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Email.PersonalInfo;

namespace EMLConverterWizard
{
    /// <summary>
    /// Picks target accounts from a mailbox list: a search box narrows the list, the accounts
    /// are ticked, and OK (iButtonPressed 2) hands back each ticked account's address in
    /// strAccountsSelected and its display name in strUserName. When the caller passes address
    /// and id lists, they are refilled with the ticked addresses and their ids (the address, which
    /// the mail services take as the user id).
    /// </summary>
    public class SearchMails : Form
    {
        public string strMessageBoxCaption;
        public int iListViewSelectedIndex;
        /// <summary>
        /// Stays 0 unless OK is clicked, which sets it to 2.
        /// </summary>
        public int iButtonPressed;
        /// <summary>
        /// Parallel to strUserName: entry k of each describes the same contact.
        /// </summary>
        public List<string> strAccountsSelected = new List<string>();
        public List<string> strUserName = new List<string>();

        private readonly Contact[] contacts;
        private readonly List<string> addresses;
        private readonly List<string> ids;
        /// <summary>
        /// Indexes into contacts, not row positions, so they stay valid whatever the filter shows.
        /// </summary>
        private readonly HashSet<int> ticked = new HashSet<int>();
        private readonly TextBox searchBox = new TextBox();
        private readonly ListView accountList = new ListView();
        /// <summary>
        /// True during FillList, so that ItemChecked events raised while rows are cleared and
        /// re-added leave ticked unchanged.
        /// </summary>
        private bool filling;

        /// <summary>
        /// Either list may be null. Each non-null one is cleared on OK, but both must be non-null
        /// to be refilled.
        /// </summary>
        public SearchMails(Contact[] contacts, int mode, List<string> addresses, List<string> ids)
        {
            this.contacts = contacts;
            this.addresses = addresses;
            this.ids = ids;

            Button okButton = new Button { DialogResult = DialogResult.OK };
            Button cancelButton = new Button { DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            searchBox.Dock = DockStyle.Top;
            accountList.Dock = DockStyle.Fill;
            accountList.View = View.Details;
            accountList.CheckBoxes = true;
            accountList.FullRowSelect = true;
            accountList.Columns.Add(string.Empty, 200);
            accountList.Columns.Add(string.Empty, 260);
            // The Fill list is added first, so it gets only the space left by the top and bottom
            // controls added after it.
            Controls.Add(accountList);
            Controls.Add(searchBox);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            StartPosition = FormStartPosition.CenterParent;
            Width = 520;
            Height = 420;

            searchBox.TextChanged += (sender, e) => FillList();
            accountList.ItemChecked += OnItemChecked;
            okButton.Click += OnOkClick;
            FillList();
        }

        /// <summary>
        /// Throws when the contact has no address or its first entry is not a MailAddress.
        /// </summary>
        private static string AddressOf(Contact contact)
        {
            return ((Aspose.Email.MailAddress)contact.EmailAddresses[0]).Address;
        }

        /// <summary>Lists the accounts whose name or address contains the search text.</summary>
        private void FillList()
        {
            filling = true;
            accountList.BeginUpdate();
            accountList.Items.Clear();
            string search = searchBox.Text.Trim();
            for (int i = 0; i < contacts.Length; i++)
            {
                try
                {
                    string name = contacts[i].DisplayName ?? string.Empty;
                    string address = AddressOf(contacts[i]);
                    // An empty search lists every contact. Otherwise it matches case-insensitively
                    // on name or address, e.g. "smith" finds "J Smith".
                    if (search.Length == 0 || name.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1 || address.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        ListViewItem item = new ListViewItem(new[] { name, address }) { Tag = i, Checked = ticked.Contains(i) };
                        accountList.Items.Add(item);
                    }
                }
                catch { }
            }
            accountList.EndUpdate();
            filling = false;
        }

        private void OnItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (filling)
            {
                return;
            }
            if (e.Item.Checked)
            {
                ticked.Add((int)e.Item.Tag);
            }
            else
            {
                ticked.Remove((int)e.Item.Tag);
            }
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            if (addresses != null)
            {
                addresses.Clear();
            }
            if (ids != null)
            {
                ids.Clear();
            }
            List<int> chosen = new List<int>(ticked);
            // Output follows contact order, not tick order: ticking 5 and then 2 yields 2, 5.
            chosen.Sort();
            foreach (int i in chosen)
            {
                // Safe from throwing here, since only listed contacts, whose address was already
                // read, can be ticked.
                string address = AddressOf(contacts[i]);
                strAccountsSelected.Add(address);
                strUserName.Add(contacts[i].DisplayName ?? string.Empty);
                if (addresses != null && ids != null)
                {
                    addresses.Add(address);
                    ids.Add(address);
                }
            }
            iButtonPressed = 2;
        }
    }
}
