namespace PuntoExe.Patterns.PXTools
{
	using System.Xml;

	public class GlobalConfigGeneral
	{
		/// <summary>
		/// The general configuration, kept from the last FromXml call.
		/// </summary>
		public static XmlDocument Config;

		public static void FromXml(XmlDocument document)
		{
			Config = document;
		}
	}
}

namespace PuntoExe.Patterns.PXTools.Helper { }
