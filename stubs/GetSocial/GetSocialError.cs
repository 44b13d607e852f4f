// Stand-in for the GetSocial SDK (social service, no server here): GetSocialError, the failure a refused call reports.
namespace GetSocialSdk.Core
{
	public class GetSocialError
	{
		/// <summary>Code of the failure when the service was never reached.</summary>
		public const int SdkNotInitialized = 204;

		public int ErrorCode { get; private set; }
		public string Message { get; private set; }

		public GetSocialError(int errorCode, string message)
		{
			ErrorCode = errorCode;
			Message = message;
		}

		internal static GetSocialError NoService(string what)
		{
			return new GetSocialError(SdkNotInitialized, what + " failed: the GetSocial service cannot be reached");
		}

		public override string ToString()
		{
			return string.Format("[GetSocialError: ErrorCode={0}, Message={1}]", ErrorCode, Message);
		}
	}
}
