/// <summary>
/// Holds notification names as string constants, which the compiler copies into each calling
/// assembly.
/// </summary>
public class NotiConst
{
	public const string START_UP = "StartUp";

	public const string DISPATCH_MESSAGE = "DispatchMessage";

	public const string RETURN_SEND_INFO = "ReturnSendInfo";

	public const string SEND_PRIVATE_INFO = "SendPrivateInfo";

	public const string RETURN_PUBLIC_INFO = "ReturnPublicInfo";
}
