/*
 * Protocol Buffers record of a mission's name, scene and high score.
 */
using ProtoBuf;

[ProtoContract]
public class MissionClass
{
	[ProtoMember(1)]
	public string mName = "notUsed";
	
	[ProtoMember(2)]
	public string mScene = "unnamed scene";
	
	[ProtoMember(3)]
	public int highScore = 0;
}
