// Stand-in for the GetSocial SDK (social service): GetSocialError, the failure a call reports.
namespace GetSocialSdk.Core
{
	public class GetSocialError
	{
		public string Message { get; private set; }

		internal GetSocialError(string message)
		{
			Message = message;
		}
	}
}
