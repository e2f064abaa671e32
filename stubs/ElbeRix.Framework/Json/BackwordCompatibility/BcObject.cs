namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public class BcObject : IBcSerializable
	{
		public virtual IBcSerializable GetFromPreviousVersion(BcJObject jObject) { throw new NotImplementedException(); }
		public int Version { get; set; }
	}
}
