/*
 * Converts one Aspose email message (SourceMessage) into a Microsoft Graph Message, posts it into
 * a mail folder, and then uploads the message's linked resources as inline attachments to the
 * created item. MoveNext runs SaveMessageAsync and passes its result or exception to Builder, so
 * this state object completes a task for its caller. SaveMessageAsync builds the body, recipients,
 * sender and regular attachments, posts them through PostMessageAsync, then posts each linked
 * resource through PostAttachmentWithRetryAsync. Both posting paths use the user-scoped route when
 * admin mode is checked and the Me route otherwise. When IsTokenError recognises an exception,
 * they refresh credentials once and retry once. Failures are logged through Owner.AppendLogLine
 * and are then either skipped or turned into a null result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using App.Text;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using AlternateView = Aspose.Email.AlternateView;
using AsposeAttachment = Aspose.Email.Attachment;
using BodyContentType = Aspose.Email.Mapi.BodyContentType;
using LinkedResource = Aspose.Email.LinkedResource;
using MailAddress = Aspose.Email.MailAddress;
using ODataQueryBuilder = Aspose.Email.Clients.Graph.ODataQueryBuilder;

namespace EMLConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		private sealed partial class GraphMessageDraftState : IAsyncStateMachine
		{
			/// <summary>
			/// Runs in two passes when the save does not finish at once: the first starts
			/// SaveMessageAsync and schedules a callback, and the second, entered with State 0
			/// after the task completes, collects the result.
			/// </summary>
			void IAsyncStateMachine.MoveNext()
			{
				Message result;
				try
				{
					TaskAwaiter<Message> awaiter;
					// Any State other than 0 means the save has not been started yet, so it is
					// started here.
					if (State != 0)
					{
						awaiter = SaveMessageAsync().GetAwaiter();
						if (!awaiter.IsCompleted)
						{
							State = 0;
							MessageAwaiter = awaiter;
							GraphMessageDraftState stateMachine = this;
							// Registers this object as the continuation and returns, and Builder
							// calls MoveNext again once the awaiter completes.
							Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
							return;
						}
					}
					else
					{
						awaiter = MessageAwaiter;
						// Clears the stored awaiter so the finished task is not held by this
						// object after resumption.
						MessageAwaiter = default(TaskAwaiter<Message>);
						State = -1;
					}
					// GetResult rethrows any exception from the save, which the catch below passes
					// to Builder instead of the result.
					result = awaiter.GetResult();
				}
				catch (Exception ex)
				{
					// State -2 marks the machine as finished, so it is set on both the failure and
					// the success path.
					State = -2;
					Builder.SetException(ex);
					return;
				}
				State = -2;
				Builder.SetResult(result);
			}

			/// <summary>
			/// Returns the created Graph message, or null when posting fails, the message cannot be
			/// built, or an admin token refresh fails during attachment upload.
			/// </summary>
			private async Task<Message> SaveMessageAsync()
			{
				bool hasLinkedResources = false;
				try
				{
					string content = string.Empty;
					// If BodyType is none of the three handled kinds, or reading it throws, the
					// body stays HTML with empty content; RTF is sent as plain text taken from
					// Body.
					BodyType bodyType = BodyType.Html;
					try
					{
						if (SourceMessage.BodyType == BodyContentType.PlainText)
						{
							content = SourceMessage.Body;
							bodyType = BodyType.Text;
						}
						else if (SourceMessage.BodyType == BodyContentType.Html)
						{
							content = SourceMessage.HtmlBody;
							bodyType = BodyType.Html;
						}
						else if (SourceMessage.BodyType == BodyContentType.Rtf)
						{
							content = SourceMessage.Body;
							bodyType = BodyType.Text;
						}
					}
					catch (Exception)
					{
					}

					// Each recipient list is filled in its own try block, so a failure keeps the
					// recipients already added and does not stop the other lists from being built.
					List<Recipient> toRecipients = new List<Recipient>();
					try
					{
						foreach (MailAddress mailAddress in SourceMessage.To)
						{
							toRecipients.Add(new Recipient
							{
								EmailAddress = new EmailAddress
								{
									Address = mailAddress.Address,
									Name = mailAddress.DisplayName
								}
							});
						}
					}
					catch (Exception)
					{
					}

					List<Recipient> ccRecipients = new List<Recipient>();
					try
					{
						foreach (MailAddress mailAddress in SourceMessage.CC)
						{
							ccRecipients.Add(new Recipient
							{
								EmailAddress = new EmailAddress
								{
									Address = mailAddress.Address,
									Name = mailAddress.DisplayName
								}
							});
						}
					}
					catch (Exception)
					{
					}

					List<Recipient> bccRecipients = new List<Recipient>();
					try
					{
						foreach (MailAddress mailAddress in SourceMessage.Bcc)
						{
							bccRecipients.Add(new Recipient
							{
								EmailAddress = new EmailAddress
								{
									Address = mailAddress.Address,
									Name = mailAddress.DisplayName
								}
							});
						}
					}
					catch (Exception)
					{
					}

					List<Recipient> replyToRecipients = new List<Recipient>();
					try
					{
						foreach (MailAddress mailAddress in SourceMessage.ReplyToList)
						{
							replyToRecipients.Add(new Recipient
							{
								EmailAddress = new EmailAddress
								{
									Address = mailAddress.Address,
									Name = mailAddress.DisplayName
								}
							});
						}
					}
					catch (Exception)
					{
					}

					string timestamp = MainWindow.FormatUtcTimestamp(SourceMessage?.Date ?? DateTime.MinValue);

					// The flag is set from the source count, so it stays true even if every
					// attachment fails to convert below.
					bool hasAttachments = false;
					int attachmentCount = SourceMessage.Attachments.Count;
					if (attachmentCount > 0)
					{
						hasAttachments = true;
					}
					List<Attachment> graphAttachments = new List<Attachment>();
					if (attachmentCount > 0)
					{
						foreach (AsposeAttachment attachment in SourceMessage.Attachments)
						{
							try
							{
								Stream contentStream = attachment.ContentStream;
								contentStream.Position = 0L;
								byte[] contentBytes = null;
								string name = attachment.Name;
								// The name falls back from Name to ContentDisposition.FileName to
								// ContentType.Name; a null at any step throws and the attachment
								// is logged and skipped.
								if (!(name.Length > 0))
								{
									name = attachment.ContentDisposition.FileName;
									if (!(name.Length > 0))
									{
										name = attachment.ContentType.Name;
									}
								}
								// The suffix is searched only in the last four characters;
								// Math.Max keeps the start index valid for short names, e.g. a
								// two-character name gives Max(0, -2) = 0.
								if (attachment.ContentType.MediaType.IndexOf(StringTable.GetString1159()) != -1 && name.IndexOf(StringTable.CachedText855(), Math.Max(0, name.Length - 4)) == -1)
								{
									name += StringTable.CachedText855();
								}
								// The stream is rewound to position 0 above so the copy takes the
								// whole content even if it was read before.
								using (MemoryStream buffer = new MemoryStream())
								{
									contentStream.CopyTo(buffer);
									contentBytes = buffer.ToArray();
								}
								graphAttachments.Add(new FileAttachment
								{
									Name = name,
									ContentId = attachment.ContentId,
									ContentBytes = contentBytes,
									ContentType = attachment.ContentType.MediaType,
									OdataType = StringTable.GetString1160(),
									IsInline = attachment.ContentDisposition.Inline,
									Size = (int)attachment.ContentStream.Length
								});
							}
							catch (Exception ex)
							{
								string errorText = string.Format(StringTable.CachedText798(), ex);
								Owner.AppendLogLine(StringTable.GetString1176() + errorText);
							}
						}
					}

					// hasLinkedResources only decides whether the upload phase after posting runs;
					// it is set by message-level resources or by any alternate view that has
					// resources.
					try
					{
						if (SourceMessage.LinkedResources.Count > 0)
						{
							hasLinkedResources = true;
						}
					}
					catch (Exception)
					{
					}

					try
					{
						if (SourceMessage.AlternateViews.Count > 0)
						{
							foreach (AlternateView alternateView in SourceMessage.AlternateViews)
							{
								if (alternateView.LinkedResources.Count > 0)
								{
									hasLinkedResources = true;
								}
							}
						}
					}
					catch (Exception)
					{
					}

					if (graphAttachments.Count > 0)
					{
						hasAttachments = true;
					}

					Recipient from = null;
					Recipient sender = null;
					try
					{
						// A non-blank From address is used, with the address standing in for a
						// blank display name; otherwise Body, if not blank, serves as both address
						// and name, and From and Sender share one Recipient object.
						if (SourceMessage?.From != null && !string.IsNullOrWhiteSpace(SourceMessage.From.Address))
						{
							string fromAddress = SourceMessage.From.Address;
							string fromName = string.IsNullOrWhiteSpace(SourceMessage.From.DisplayName) ? fromAddress : SourceMessage.From.DisplayName;
							from = new Recipient
							{
								EmailAddress = new EmailAddress
								{
									Address = fromAddress,
									Name = fromName
								}
							};
							sender = from;
						}
						else if (!string.IsNullOrWhiteSpace(Body))
						{
							from = new Recipient
							{
								EmailAddress = new EmailAddress
								{
									Address = Body,
									Name = Body
								}
							};
							sender = from;
						}
					}
					catch
					{
					}

					Message graphMessage = null;
					try
					{
						// If building the message throws, graphMessage stays null, nothing is
						// posted, and the method returns null.
						graphMessage = new Message
						{
							Subject = SourceMessage.Subject,
							Body = new ItemBody
							{
								ContentType = bodyType,
								Content = content
							},
							IsRead = IsDraft,
							ToRecipients = toRecipients,
							CcRecipients = ccRecipients,
							BccRecipients = bccRecipients,
							ReplyTo = replyToRecipients,
							From = from,
							Sender = sender,
							HasAttachments = hasAttachments,
							Attachments = graphAttachments,
							SingleValueExtendedProperties = new List<SingleValueLegacyExtendedProperty>
							{
								new SingleValueLegacyExtendedProperty
								{
									// The same formatted timestamp is stored under two extended
									// property ids.
									Id = StringTable.GetString1170(),
									Value = timestamp
								},
								new SingleValueLegacyExtendedProperty
								{
									Id = StringTable.GetString1171(),
									Value = timestamp
								}
							}
						};
					}
					catch (Exception)
					{
					}

					Message draft = null;
					if (graphMessage != null)
					{
						try
						{
							// On a token error the credentials are refreshed and the post is
							// retried once; a failed admin refresh returns null, and a failed
							// retry leaves draft null.
							draft = await PostMessageAsync(graphMessage);
						}
						catch (Exception ex)
						{
							string errorText = string.Format(MainWindow.Constants.TWELVE, ex);
							Owner.AppendLogLine(StringTable.CachedString18() + errorText + StringTable.GetString1173());
							if (IsTokenError(ex))
							{
								if (Owner.adminModeCheckBox.Checked)
								{
									if (!Owner.RefreshAdminTargetTok())
									{
										Owner.AppendLogLine(StringTable.GetString1174());
										return null;
									}
								}
								else
								{
									RefreshTargetClient();
								}
								try
								{
									draft = await PostMessageAsync(graphMessage);
								}
								catch (Exception retryEx)
								{
									string retryText = string.Format(MainWindow.Constants.TWELVE, retryEx);
									Owner.AppendLogLine(StringTable.CachedString18() + retryText + StringTable.GetString1182());
								}
							}
						}
					}

					// Inline resources are uploaded only after the message exists, because each
					// upload addresses the message by draft.Id.
					if (draft == null || !hasLinkedResources)
					{
						return draft;
					}

					try
					{
						// A failed stream copy here is swallowed, so the resource is still sent
						// with ContentBytes null.
						if (SourceMessage.LinkedResources.Count > 0)
						{
							foreach (LinkedResource linkedResource in SourceMessage.LinkedResources)
							{
								Stream resourceStream = linkedResource.ContentStream;
								resourceStream.Position = 0L;
								byte[] resourceBytes = null;
								try
								{
									using (MemoryStream buffer = new MemoryStream())
									{
										resourceStream.CopyTo(buffer);
										resourceBytes = buffer.ToArray();
									}
								}
								catch (Exception)
								{
								}
								string name = linkedResource.ContentDisposition.FileName;
								if (!(name.Length > 0))
								{
									name = linkedResource.ContentType.Name;
								}
								FileAttachment inlineAttachment = CreateInlineAttachment(linkedResource, name, resourceBytes);
								// False comes back only when an admin token refresh fails; the
								// method then returns null even though the message was already
								// created.
								if (!await PostAttachmentWithRetryAsync(draft, inlineAttachment, StringTable.GetString1179(), StringTable.GetString1183()))
								{
									return null;
								}
							}
						}
					}
					catch (Exception ex)
					{
						string errorText = string.Format(StringTable.CachedText798(), ex);
						Owner.AppendLogLine(StringTable.GetString1176() + errorText);
					}

					try
					{
						if (SourceMessage.AlternateViews.Count > 0)
						{
							foreach (AlternateView alternateView in SourceMessage.AlternateViews)
							{
								if (!(alternateView.LinkedResources.Count > 0))
								{
									continue;
								}
								// These copies have no per-resource catch, so a failing stream
								// ends the whole alternate-view phase through the catch below.
								foreach (LinkedResource linkedResource in alternateView.LinkedResources)
								{
									byte[] resourceBytes = null;
									Stream resourceStream = linkedResource.ContentStream;
									resourceStream.Position = 0L;
									using (MemoryStream buffer = new MemoryStream())
									{
										resourceStream.CopyTo(buffer);
										resourceBytes = buffer.ToArray();
									}
									string name = linkedResource.ContentDisposition.FileName;
									if (!(name.Length > 0))
									{
										name = linkedResource.ContentType.Name;
									}
									FileAttachment inlineAttachment = CreateInlineAttachment(linkedResource, name, resourceBytes);
									if (!await PostAttachmentWithRetryAsync(draft, inlineAttachment, StringTable.GetString1180(), StringTable.GetString1184()))
									{
										return null;
									}
								}
							}
						}
					}
					catch (Exception ex)
					{
						string errorText = string.Format(StringTable.CachedText798(), ex);
						Owner.AppendLogLine(StringTable.GetString1176() + errorText);
					}

					return draft;
				}
				catch (Exception ex)
				{
					string errorText = string.Format(StringTable.CachedText798(), ex);
					Owner.AppendLogLine(StringTable.CachedString18() + errorText + StringTable.GetString1181());
				}
				return null;
			}

			/// <summary>
			/// The admin checkbox is read on every call, so the route can change between calls;
			/// ReplyTo is used as the user key and Subject as the folder key.
			/// </summary>
			private Task<Message> PostMessageAsync(Message message)
			{
				if (Owner.adminModeCheckBox.Checked)
				{
					return GraphClient.Users[ReplyTo].MailFolders[Subject].Messages.PostAsync(message);
				}
				return GraphClient.Me.MailFolders[Subject].Messages.PostAsync(message);
			}

			private Task<Attachment> PostAttachmentAsync(Message draft, FileAttachment attachment)
			{
				if (Owner.adminModeCheckBox.Checked)
				{
					return GraphClient.Users[ReplyTo].MailFolders[Subject].Messages[draft.Id].Attachments.PostAsync(attachment);
				}
				return GraphClient.Me.MailFolders[Subject].Messages[draft.Id].Attachments.PostAsync(attachment);
			}

			/// <summary>
			/// Returns false only when the admin token refresh fails; a failed retry is logged and
			/// still returns true, so the caller goes on with the next resource.
			/// </summary>
			private async Task<bool> PostAttachmentWithRetryAsync(Message draft, FileAttachment attachment, string refreshFailedText, string retryFailedText)
			{
				try
				{
					await PostAttachmentAsync(draft, attachment);
				}
				catch (Exception ex)
				{
					string errorText = string.Format(StringTable.CachedText798(), ex);
					Owner.AppendLogLine(StringTable.GetString1176() + errorText);
					if (IsTokenError(ex))
					{
						if (Owner.adminModeCheckBox.Checked)
						{
							if (!Owner.RefreshAdminTargetTok())
							{
								Owner.AppendLogLine(refreshFailedText);
								return false;
							}
						}
						else
						{
							RefreshTargetClient();
						}
						try
						{
							await PostAttachmentAsync(draft, attachment);
						}
						catch (Exception retryEx)
						{
							string retryText = string.Format(MainWindow.Constants.TWELVE, retryEx);
							Owner.AppendLogLine(StringTable.CachedString18() + retryText + retryFailedText);
						}
					}
				}
				return true;
			}

			/// <summary>
			/// True when the exception message contains any of seven string-table entries;
			/// IndexOf(string, int) compares using the current culture.
			/// </summary>
			private static bool IsTokenError(Exception ex)
			{
				string message = ex.Message;
				return message.IndexOf(StringTable.CachedText789(), 0) != -1
					|| message.IndexOf(StringTable.CachedText790(), 0) != -1
					|| message.IndexOf(StringTable.CachedText791(), 0) != -1
					|| message.IndexOf(StringTable.CachedText792(), 0) != -1
					|| message.IndexOf(StringTable.CachedText793(), 0) != -1
					|| message.IndexOf(StringTable.CachedText794(), 0) != -1
					|| message.IndexOf(StringTable.CachedText795(), 0) != -1;
			}

			/// <summary>
			/// Refreshes the token for Body, points clientTarget at Body and lists its folders,
			/// then builds a new GraphServiceClient from resultTarget.AccessToken. That client is
			/// stored both in the shared Constants field and in this object's GraphClient, so later
			/// posts from either place use it.
			/// </summary>
			private void RefreshTargetClient()
			{
				Owner.RefreshTargetAccessToken(Body);
				MainWindow.Constants.clientTarget.ResourceId = Body;
				MainWindow.Constants.clientTarget.ListFolders((ODataQueryBuilder)null);
				MainWindow.Constants.graphClientTarget = new GraphServiceClient(new MainWindow.AccessTokenCredential(MainWindow.Constants.resultTarget.AccessToken), null, null);
				GraphClient = MainWindow.Constants.graphClientTarget;
			}

			/// <summary>
			/// IsInline is copied from the resource's disposition rather than forced true, and
			/// AdditionalData adds two extra entries: the first key maps to itself and the second
			/// to the media type.
			/// </summary>
			private static FileAttachment CreateInlineAttachment(LinkedResource linkedResource, string name, byte[] contentBytes)
			{
				return new FileAttachment
				{
					Name = name,
					ContentId = linkedResource.ContentId,
					ContentBytes = contentBytes,
					ContentType = linkedResource.ContentType.MediaType,
					OdataType = StringTable.GetString1160(),
					IsInline = linkedResource.ContentDisposition.Inline,
					Size = (int)linkedResource.ContentStream.Length,
					AdditionalData = new Dictionary<string, object>
					{
						{
							StringTable.GetString1177(),
							StringTable.GetString1177()
						},
						{
							StringTable.GetString1178(),
							linkedResource.ContentType.MediaType
						}
					}
				};
			}
		}
	}
}
