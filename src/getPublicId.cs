/*
 * Loads public.xml when the first instance is enabled and keeps its publicId and publicVersion
 * attributes in statics for other code to read.
 */
using UnityEngine;
using UnityNetwork;
using System.Xml;


public class getPublicId : MonoBehaviour {
	public static getPublicId instance;
	private static string publicId = string.Empty;
	private static string publicVersion = string.Empty;
	private string xmlPath;
	private XmlDocument  xmlDocument;
	public static getPublicId GetSingleton() {
		return instance;
	}
	void OnEnable() {
		if (instance == null) {
			instance = this;
		} else {
			// Later instances return here and load nothing.
			return;
		}
		
		if(playShareData.GAME_LOAD_TYPE == 0) {
			xmlPath = playShareData.IP_local + "public.xml";
		}else {
			xmlPath = playShareData.IP_web + "public.xml";
		}
		ParseXml(xmlPath); 		
	}
	//解析配置xml
	private void ParseXml(string path) {
		xmlDocument = new XmlDocument();
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.ProhibitDtd = true;
		// XmlReader.Create fetches the path synchronously, so OnEnable waits for it; with
		// ProhibitDtd set, a DTD in the file throws.
		using (XmlReader reader = XmlReader.Create(path, settings)) {
			xmlDocument.Load(reader);
		}
		XmlNodeList allElements = xmlDocument.SelectNodes("//gameObject");		
		// Each gameObject element overwrites both values, so the last one wins; a missing
		// attribute throws.
		foreach(XmlNode element in allElements) {			
			publicId = element.Attributes["publicId"].Value;
			publicVersion = element.Attributes["publicVersion"].Value;	
			Debug.Log("publicId" + publicId + "publicVersion" + publicVersion);
		}		
	}
	public static string getPublicIdentifle() {
		return publicId;
	}
	public string getPublicVersion() {
		return publicVersion;
	}
}
