/*
 * Reads the PromoConfig element of the core game config once, when the class is first used, and
 * answers questions about it. The enabled flag is parsed on first read and cached in a nullable
 * field, which DisablePromo can overwrite at any time. GetPromoConfigVO builds a fresh value
 * object on each call, and that object turns the configured image paths into local cache paths.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using elsavex.Util;

namespace TikiTerror.Config
{
	public static class PromoConfigLookup
	{
		private static XElement xml;
		
		static PromoConfigLookup()
		{
			xml = GameConfig.CoreConfig.Element("PromoConfig");
		}
		
		/// <summary>
		/// Null means not yet parsed; once set by parsing or by DisablePromo, the config is not
		/// read again.
		/// </summary>
		private static bool? isPromoEnabled;
		public static bool IsPromoEnabled
		{
			get 
			{
				if(isPromoEnabled==null)
					parsePromoEnabled();
				return isPromoEnabled.Value;
			}
		}
		public static void DisablePromo()
		{
			isPromoEnabled = false;
		}
		/// <summary>
		/// Any isEnabled text that Boolean.TryParse rejects is treated as disabled.
		/// </summary>
		private static void parsePromoEnabled()
		{
			bool tmp;
			if(Boolean.TryParse(xml.Attribute("isEnabled").Value, out tmp))
			{
				isPromoEnabled = tmp;
				return;
			}
			isPromoEnabled = false;
		}
		
		public static PromoConfigVO GetPromoConfigVO()
		{
			return new PromoConfigVO()
			{
				AppStartImgPath = xml.Element("AppStartImg").Value,
				PauseGameImgPath = xml.Element("PauseGameImg").Value,
				Target = (PromoTarget)Enum.Parse(typeof(PromoTarget), xml.Element("PromoTarget").Value)
			};
		}
		
	}
	
	public class PromoConfigVO
	{
		public string AppStartImgPath;
		public string PauseGameImgPath;
		public PromoTarget Target;
		
		public string LocalAppStartImgPath
		{
			get
			{
				string localAppStartImgPath = "/Documents/imgCache/";
				localAppStartImgPath += "promo/";
				// Keeps only the segment after the last '/'; for "img/splash.png" that is
				// "splash.png", passed through ToValidFilename with ':' and '-' and appended to
				// "/Documents/imgCache/promo/".
				localAppStartImgPath += AppStartImgPath.Split('/').Last().ToValidFilename(':','-');
				return localAppStartImgPath;
			}
		}
		public string LocalPauseGameImgPath
		{
			get
			{
				string localAppStartImgPath = "/Documents/imgCache/";
				localAppStartImgPath += "promo/";
				localAppStartImgPath += PauseGameImgPath.Split('/').Last().ToValidFilename(':','-');
				return localAppStartImgPath;
			}
		}
	}
}
