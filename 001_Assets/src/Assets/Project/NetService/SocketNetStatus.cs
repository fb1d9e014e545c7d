// What the socket reports to NetServiceMgr's receive function (ReceiveData's nAction): ProcData takes 0 as a failed
// connection, 1 as connected and 2 as data back from the server.
public static class SocketNetStatus
{
	public const int Status_Error = 0;
	public const int Start_Connect = 1;
	public const int Data_Back = 2;
}
