/*
 * Defines the player save record and its per-mission entries as protobuf-net contracts, so the
 * whole record is written and read in one serialize or deserialize call. Fields are matched in
 * stored data by their ProtoMember numbers, not their names, so existing numbers must stay unique
 * and unchanged for older saves to load.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace ProtoLibrary
{
	[ProtoContract]
	public class SaveData
	{
		[ProtoMember(1)]
		public int resolution;

		[ProtoMember(2)]
		public int quality;

		[ProtoMember(3)]
		public bool windowed;

		[ProtoMember(4)]
		public string lastLevel;

		[ProtoMember(5)]
		public string controls;

		[ProtoMember(6)]
		public float soundVolume;

		/// <summary>
		/// protobuf-net writes a list as repeated elements, so an empty list and a null list are
		/// stored alike; after loading, this and the other lists and arrays may be null.
		/// </summary>
		[ProtoMember(7)]
		public List<MissionClass> completedMissions;

		[ProtoMember(8)]
		public List<string> collectedTrophies;

		[ProtoMember(9)]
		public List<string> collectedWeapon;

		[ProtoMember(10)]
		public List<string> collectedNose;

		[ProtoMember(11)]
		public List<string> collectedWing;

		[ProtoMember(12)]
		public int highestInfLevel;

		[ProtoMember(13)]
		public int sparks;

		[ProtoMember(14)]
		public List<bool> groundQuests;

		/// <summary>
		/// Each spawn point is split into three floats, one per axis, under consecutive tags.
		/// </summary>
		[ProtoMember(15)]
		public float lastSpawnX;
		[ProtoMember(16)]
		public float lastSpawnY;
		[ProtoMember(17)]
		public float lastSpawnZ;

		[ProtoMember(18)]
		public float homeSpawnX;
		[ProtoMember(19)]
		public float homeSpawnY;
		[ProtoMember(20)]
		public float homeSpawnZ;

		[ProtoMember(21)]
		public int lastInfLevel;

		[ProtoMember(22)]
		public int lastInfSparks;

		[ProtoMember(23)]
		public int bestInfSparks;

		[ProtoMember(24)]
		public List<string> givenItems;

		[ProtoMember(25)]
		public Dictionary<string, int> upgradeLevels;

		[ProtoMember(26)]
		public bool[] acheivementsUnlockeds;

		[ProtoMember(27)]
		public bool[] joyStickTutorials;

		[ProtoMember(28)]
		public bool[] touchTutorials;

		[ProtoMember(29)]
		public bool[] mouseTutorials;

		[ProtoMember(30)]
		public bool[] keyboardTutorials;

		[ProtoMember(31)]
		public bool[] gamepadTutorials;

		[ProtoMember(32)]
		public bool gameUnlocked;

		[ProtoMember(33)]
		public int currentWeap1;

		[ProtoMember(34)]
		public int currentWeap2;

		[ProtoMember(35)]
		public int currentNose;

		[ProtoMember(36)]
		public int currentWing;

		[ProtoMember(37)]
		public bool[] customizeTutorials;

		[ProtoMember(38)]
		public bool firstRun;

		[ProtoMember(39)]
		public bool[] allyTutorials;

		[ProtoMember(40)]
		public bool[] platFormerTutorials;

		[ProtoMember(41)]
		public string uniqueUserID;

		[ProtoMember(42)]
		public bool campaignCutsceneNeeded;

		[ProtoMember(43)]
		public float totalTimePlayed;

		[ProtoMember(44)]
		public int totalInfPlays;

		[ProtoMember(45)]
		public int inkMultiplier;

		[ProtoMember(46)]
		public int tokens;
	}

	/// <summary>
	/// Entries of completedMissions number their own members from 1, independently of SaveData's
	/// tags.
	/// </summary>
	[ProtoContract]
	public class MissionClass
	{
		/// <summary>
		/// protobuf-net constructs the object before filling it, so a field missing from stored
		/// data keeps this initial value.
		/// </summary>
		[ProtoMember(1)]
		public string mName = "notUsed";

		[ProtoMember(2)]
		public string mScene = "unnamed scene";

		[ProtoMember(3)]
		public int highScore;
	}
}
