/*
 * Describes one file to send as a portal message: file name, message type, receiver, base queue,
 * description, user data XML and content date.
 */
using System;

namespace WeldeVia.Definitions
{
	public struct PortalSendFileMessageDescription
	{
		public string Filename;
		public string MessageType;
		public string ReceiverNetworkMemberId;
		public string BaseQueue;
		public string Description { get; set; }
		public string UserDataXml { get; set; }
		public DateTime ContentDate { get; set; }

		/// <summary>
		/// Copies all seven members. Because this is a struct, plain assignment copies them too,
		/// and the strings are shared references.
		/// </summary>
		public PortalSendFileMessageDescription Clone()
		{
			return new PortalSendFileMessageDescription
			{
				BaseQueue               = this.BaseQueue,
				Description             = this.Description,
				Filename                = this.Filename,
				MessageType             = this.MessageType,
				ReceiverNetworkMemberId = this.ReceiverNetworkMemberId,
				UserDataXml             = this.UserDataXml,
				ContentDate             = this.ContentDate
			};
		}
	}
}
