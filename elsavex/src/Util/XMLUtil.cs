/*
 * Provides XML helpers: a typed attribute read with a fallback value, a Vector2 read from x and y
 * child elements, and a pair of methods that round-trip an object through XmlSerializer and
 * AESHasher with the same key.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using elsavex.Security.Crypto;
using Sce.PlayStation.Core;

namespace elsavex.Util
{
	public static class XMLUtil
	{
		public static T getAttributeOrDefault<T>(this XElement el, string attribute, T defaultVal)
		{
			XAttribute attributeInstance = el.Attribute(attribute);
			if(attributeInstance == null)	// return the default value if the attribute is not found
				return defaultVal;
			// Convert.ChangeType throws FormatException when the text cannot become T, for example
			// "abc" as int; a missing attribute returns the default before reaching this line.
			return (T) Convert.ChangeType(attributeInstance.Value, typeof(T));
		}
		
		public static Vector2 ParseVector2(this XElement xmlVector2)
		{
			return new Vector2(
				float.Parse(xmlVector2.Element("x").Value)
				,float.Parse(xmlVector2.Element("y").Value)
			);
		}

		public static T DecryptAndDeserializeData<T>(byte[] key, byte[] encryptedXmlData)
		{
			T xmlObject;
			// The decrypted bytes must be the XML that XmlSerializer wrote for the same type T.
			using (MemoryStream ms = new MemoryStream(AESHasher.Decrypt(key, encryptedXmlData)))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				xmlObject = (T) serializer.Deserialize(ms);
				ms.Close();
			}
			return xmlObject;
		}

		public static byte[] SerializeAndEncryptObject<T>(byte[] key, T obj)
		{
			byte[] xmlData;
			using (MemoryStream ms = new MemoryStream())
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				serializer.Serialize(ms, obj);
				// ToArray copies the whole stream regardless of its position, so all of the
				// serialized XML is encrypted.
				xmlData = AESHasher.Encrypt(key, ms.ToArray());
				ms.Close();
			}
			return xmlData;
		}
	}
}
