/// <summary>
/// Static GetUniqueID entry point that iOSReceiver.GetUniqueID calls; neither it nor the
/// constructor contains any statements.
/// </summary>
public class PlatformManager
{
		public PlatformManager ()
		{
		}

		public static void GetUniqueID ()
		{
		}
}
