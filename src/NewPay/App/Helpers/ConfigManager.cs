/*
 * Loads NewPayConfig.xml from the folder of the assembly holding ConfigManager and deserializes it
 * into a NewPayConfig; a missing file makes File.OpenRead throw.
 */
using System.IO;
using System.Xml.Serialization;

namespace Plugin.NewPay.App.Helpers
{
	public class NewPayConfig
	{
		public string UserToken { get; set; }
	}

	public static class ConfigManager
	{
		public static NewPayConfig NewPayConfigLoad()
		{
			var path = Path.Combine(Path.GetDirectoryName(typeof(ConfigManager).Assembly.Location), "NewPayConfig.xml");
			using (var stream = File.OpenRead(path))
				return (NewPayConfig)new XmlSerializer(typeof(NewPayConfig)).Deserialize(stream);
		}
	}
}
