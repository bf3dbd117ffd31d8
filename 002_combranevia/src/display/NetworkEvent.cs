/*
 * Declares three enums of player, server and network states, each numbered from zero.
 */
namespace com.branevia.display
{
	public enum NetworkPlayerState
	{
		CONNECT,
		DISCONNECT
	}
	
	public enum NetworkServerState
	{
		CONNECT, DISCONNECT, FAIL, INITIALIZE
	}
	
	public enum NetworkState
	{
		SERIALIZE_IN, SERIALIZE_OUT, INSTANTIATE
	}
}
