/*
 * Receives room events from the gotye library: entering and leaving rooms, room and member lists,
 * room details and status. Every handler here has an empty body, so registering this listener
 * takes those events without acting on any of them.
 */
using System.Collections.Generic;
using UnityEngine;
using gotye;

public class ListenerRoom:GotyeListener,RoomListener
{
	public ListenerRoom ()
	{


	}

	public void onEnterRoom(GotyeStatusCode code, GotyeRoom room)
	{
	
	}
	
	public void onLeaveRoom(GotyeStatusCode code, GotyeRoom room)
	{
		
	}
	
	public void onGetRoomList(GotyeStatusCode code, int pageIndex, List<GotyeRoom> curPageRoomList, List<GotyeRoom> allRoomList)
	{

	}
	
	public void onGetRoomMemberList(GotyeStatusCode code, GotyeRoom room, int pageIndex, List<GotyeUser> currentPageMembers, List<GotyeUser> totalMembers)
	{

	}
	
	public void onGetLocalRoomList(List<GotyeRoom> curPageRoomList)
	{

	}
	
	public void onGetRoomDetail(GotyeStatusCode code, GotyeRoom room)
	{

	}
	
	public void onGetRoomStatus(GotyeRoom room, bool In)
	{

	}
	
	public void onGetRoomRealtimeStatus(GotyeRoom room, bool support)
	{

	}
}
