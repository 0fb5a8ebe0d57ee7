// Stand-in for the voice SDK's room callback interfaces and the types they name. Nothing here talks to a voice
// service; the game only implements RoomListener (ListenerRoom) and never registers it.
using System.Collections.Generic;

namespace gotye
{
	/// <summary>Marker for an object that receives voice-service callbacks.</summary>
	public interface GotyeListener
	{
	}

	/// <summary>Room callbacks of the voice service.</summary>
	public interface RoomListener
	{
		void onEnterRoom(GotyeStatusCode code, GotyeRoom room);
		void onLeaveRoom(GotyeStatusCode code, GotyeRoom room);
		void onGetRoomList(GotyeStatusCode code, int pageIndex, List<GotyeRoom> curPageRoomList, List<GotyeRoom> allRoomList);
		void onGetRoomMemberList(GotyeStatusCode code, GotyeRoom room, int pageIndex, List<GotyeUser> currentPageMembers, List<GotyeUser> totalMembers);
		void onGetLocalRoomList(List<GotyeRoom> curPageRoomList);
		void onGetRoomDetail(GotyeStatusCode code, GotyeRoom room);
		void onGetRoomStatus(GotyeRoom room, bool In);
		void onGetRoomRealtimeStatus(GotyeRoom room, bool support);
	}

	/// <summary>Result code of a voice-service call.</summary>
	public enum GotyeStatusCode
	{
	}

	/// <summary>A voice chat room.</summary>
	public class GotyeRoom
	{
	}

	/// <summary>A voice-service user.</summary>
	public class GotyeUser
	{
	}
}
