/*
 * Holds five text fields describing a team and converts them to and from XML, so an instance can
 * travel as a string. ToXElement and FromXElement mirror each other element by element.
 * ObjectFromXMLString parses the text and fills a new instance through FromXElement.
 */
using System;
using System.Linq;
using MineRia;
using System.Xml.Linq;

namespace BasketballServer
{
	public class TeamTransInfo
	{
		public string Name = String.Empty;
		public string Code = String.Empty;
		public string City = String.Empty;
		public string Nickname = String.Empty;
		public string Longname = String.Empty;

		// Trivial...
		public TeamTransInfo() { }

		public TeamTransInfo(string strName, string strCode, string strCity, string strNickname, string strLongname)
		{
			this.Name = strName;
			this.Code = strCode;
			this.City = strCity;
			this.Nickname = strNickname;
			this.Longname = strLongname;
		}

		/// <summary>
		/// Builds a TeamTransInfo root with one child per field in a fixed order. Values are stored
		/// as element text, so LINQ to XML escapes any markup characters in them.
		/// </summary>
		public XElement ToXElement()
		{
			XElement objInfo = new XElement("TeamTransInfo");

			objInfo.Add(new XElement("Name", this.Name));
			objInfo.Add(new XElement("Code", this.Code));
			objInfo.Add(new XElement("City", this.City));
			objInfo.Add(new XElement("Nickname", this.Nickname));
			objInfo.Add(new XElement("Longname", this.Longname));
			return objInfo;
		}

		/// <summary>
		/// The root element's own name is not checked. Any child that is absent resets its field to
		/// empty rather than keeping the old value.
		/// </summary>
		public void FromXElement(XElement xelInfo)
		{
			XElement xelName = xelInfo.Element("Name");
			this.Name = (xelName != null ? xelName.Value : String.Empty);

			XElement xelCode = xelInfo.Element("Code");
			this.Code = (xelCode != null ? xelCode.Value : String.Empty);

			XElement xelCity = xelInfo.Element("City");
			this.City = (xelCity != null ? xelCity.Value : String.Empty);

			XElement xelNickname = xelInfo.Element("Nickname");
			this.Nickname = (xelNickname != null ? xelNickname.Value : String.Empty);

			XElement xelLongname = xelInfo.Element("Longname");
			this.Longname = (xelLongname != null ? xelLongname.Value : String.Empty);
		}

		public string ToXMLString()
		{
			return this.ToXElement().ToString();
		}

		/// <summary>
		/// Returns null and logs the reason when the text is not well-formed XML. Otherwise all
		/// five fields are set, with empty strings where elements were missing.
		/// </summary>
		public static TeamTransInfo ObjectFromXMLString(string strXML)
		{
			TeamTransInfo objInfo = null;
			try
			{
				XElement xelInfo = XElement.Parse(strXML);
				if(xelInfo != null)
				{
					objInfo = new TeamTransInfo();
					objInfo.FromXElement(xelInfo);
				}
			}
			catch(Exception exc)
			{
				objInfo = null;
				ErrorLog.Log(ErrorLogType.Error, "Unable to decode TeamTransInfo from string. Reason: " + exc.Message);
			}
			return objInfo;
		}
	}
}
