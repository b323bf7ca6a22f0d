/*
 * Chooses the host and port the client connects to, using one switch on ConnectionType.
 */
using System;

namespace BranoVex.Config
{
	/// <summary>
	/// One server per connection type; GetServerInfo gives the one ConnectionType selects.
	/// </summary>
	[Serializable]
	public class NetworkConfig
	{
		[Serializable]
		public class ServerInfo
		{
			public string Hostname;
			public int Port;
		}

		public ServerConnectionType ConnectionType;
		public ServerInfo LocalTestServer;
		public ServerInfo DevServer;
		public ServerInfo ProdServer;
		public bool EmulateLag;

		/// <summary>
		/// Any value other than DEV or PROD falls back to LocalTestServer; e.g. PROD returns
		/// ProdServer.
		/// </summary>
		public ServerInfo GetServerInfo()
		{
			switch (ConnectionType)
			{
				case ServerConnectionType.DEV:
					return DevServer;
				case ServerConnectionType.PROD:
					return ProdServer;
				default:
					return LocalTestServer;
			}
		}
	}
}
