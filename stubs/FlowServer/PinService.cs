// Stand-in for the PIN-code cloud service: SOAP over HTTP (GetServerAddress, IsOnline, GetServerPin) from the data's PIN table.
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ElbeRix.Flow.Server
{
	public partial class FlowServer
	{
		static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly XNamespace Service = "http://tempuri.org/";

		/// <summary>An unknown PIN or address is answered with an empty string.</summary>
		XDocument AnswerPinService(Request r)
		{
			var operation = XDocument.Parse(r.Body).Root?.Element(Soap + "Body")?.Elements().FirstOrDefault()
				?? throw new Failure(HttpStatusCode.BadRequest, "UserError", "No SOAP operation.");
			object result;
			switch (operation.Name.LocalName)
			{
				case "GetServerAddress":
					result = data.Pins.TryGetValue((string)operation.Element(Service + "pinCode") ?? "", out var address) ? Resolve(address) : "";
					break;
				case "GetServerPin":
					var serverAddress = ((string)operation.Element(Service + "serverAddress") ?? "").TrimEnd('/');
					result = data.Pins.FirstOrDefault(p => Resolve(p.Value) == serverAddress).Key ?? "";
					break;
				case "IsOnline":
					result = "true";
					break;
				default:
					throw new Failure(HttpStatusCode.BadRequest, "UserError", "No operation " + operation.Name.LocalName + ".");
			}
			var name = operation.Name.LocalName;
			return new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
				new XElement(Soap + "Body", new XElement(Service + (name + "Response"), new XElement(Service + (name + "Result"), result)))));
		}
	}
}
