using System.Xml;

/// <summary>
/// The strings of one language: a child of the XML root, holding
/// &lt;string name="..."&gt; elements.
/// </summary>
public class Language {

	private XmlElement strings;

	/// <summary>
	/// The callers pass the XML text itself, with fromPath false.
	/// </summary>
	public Language(string xmlText, string language, bool fromPath){
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml (xmlText);
		strings = xmlDoc.DocumentElement [language];
	}

	public string getString(string name){
		return strings.SelectSingleNode ("string[@name='" + name + "']").InnerText;
	}
}
