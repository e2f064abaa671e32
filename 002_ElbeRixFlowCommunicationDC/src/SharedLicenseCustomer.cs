/*
 * Customer details for a license, with a separate email address that receives the license key.
 */
namespace ElbeRix.Flow.Communication.DC
{
	public class SharedLicenseCustomer
	{
		public string Name { get; set; }
		public string Company { get; set; }
		public string Email { get; set; }
		public string LicenseKeyReceiverEmail { get; set; }
	}
}
