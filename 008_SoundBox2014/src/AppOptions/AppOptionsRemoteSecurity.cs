/*
 * Holds the remote access switches and the API code shown in a property grid, copying them to and
 * from the application settings in Save and Load.
 */
using System.ComponentModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;


namespace SoundBox2014.AppOptions
{
	class AppOptionsRemoteSecurity : AppOptionsBase
	{

		#region Category
		[Category]
		[PropertyOrder(0)]
		[LocalizedDisplayName("OPTION_REMOTES_API")]
		[LocalizedDescription("OPTION_REMOTES_API_D")]
		public bool EnableApi { get; set; }

		[Category]
		[PropertyOrder(2)]
		[LocalizedDisplayName("OPTION_REMOTES_UDP")]
		[LocalizedDescription("OPTION_REMOTES_UDP_D")]
		public bool EnableUdp { get; set; }

		[Category]
		[PropertyOrder(1)]
		[LocalizedDisplayName("OPTION_REMOTES_API_CODE")]
		[LocalizedDescription("OPTION_REMOTES_API_CODE_D")]
		public string ApiCode { get; set; }
		#endregion


		public override void Save()
		{
			Properties.Settings.Default.EnableAPI = EnableApi;
			Properties.Settings.Default.EnableUDP = EnableUdp;
			// The code is stored as entered, with no trimming or checks, so a null or empty value
			// passes through unchanged.
			Properties.Settings.Default.ApiCode = ApiCode;
		}

		public override void Load()
		{
			EnableApi = Properties.Settings.Default.EnableAPI;
			EnableUdp = Properties.Settings.Default.EnableUDP;
			ApiCode = Properties.Settings.Default.ApiCode;
		}
	}
}
