using Aspose.Email.Clients.Exchange.WebService;

namespace EMLConverterWizard
{
    /// <summary>
    /// Made after a failed Graph upload (CreateGraphMessage) with the Exchange client and the
    /// run's report file. The caller creates it and reads nothing back, so nothing more is done.
    /// </summary>
    public class COLWebServices
    {
        public COLWebServices(IEWSClient client, string reportPath)
        {
        }
    }
}
