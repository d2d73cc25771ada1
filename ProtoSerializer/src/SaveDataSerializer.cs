/*
 * Encodes a SaveData object, its list of MissionClass records and its string-to-int dictionary
 * entries as protobuf messages, and decodes them back, using protobuf-net's low-level ProtoWriter
 * and ProtoReader calls. GetKeyImpl turns a type into its index in knownTypes. The TypeModel base
 * passes that key to Serialize or Deserialize, which cast the value and pick the matching typed
 * Write or Read overload. Nested missions and dictionary entries are written as length-delimited
 * sub-messages between StartSubItem and EndSubItem calls, and are read back the same way. Each
 * Read loops over field headers and merges what it decodes into the supplied instance, or into one
 * it creates. Field numbers and wire types must match between each Write and its Read.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoLibrary;

/// <summary>
/// Hand-written protobuf-net model covering SaveData, MissionClass and KeyValuePair&lt;string,
/// int&gt;. Each type's key is its index in knownTypes, and the Serialize and Deserialize switches
/// dispatch on that key.
/// </summary>
public sealed class SaveDataSerializer : TypeModel
{
    /// <summary>
    /// The TypeModel base calls this to turn a type into the key it later passes to Serialize and
    /// Deserialize. The match is exact type equality, so a subclass of SaveData, or another closed
    /// generic such as KeyValuePair&lt;string, long&gt;, also yields -1.
    /// </summary>
    protected override int GetKeyImpl(Type type)
    {
        // Array.IndexOf gives -1 for any type not in knownTypes, which marks it as unsupported by
        // this model.
        return Array.IndexOf(knownTypes, type);
    }

    /// <summary>
    /// The field numbers 1 to 46 and their wire types are the on-disk contract of a save. Changing
    /// a number or a wire type makes existing saves decode into the wrong members or fail. New
    /// members need a new, unused number.
    /// </summary>
    private static void Write(SaveData data, ProtoWriter writer)
    {
        // data must be non-null. GetType is called on it before any check, so a null root throws
        // NullReferenceException before anything is written.
        var actualType = data.GetType();
        // Only the exact type is accepted. A subclass instance raises an exception rather than
        // losing its extra members silently.
        if (actualType != typeof(SaveData))
            TypeModel.ThrowUnexpectedSubtype(typeof(SaveData), actualType);
    
        // Zero, false and null values are never written. On read such a field is simply absent, so
        // it keeps whatever value the new or supplied instance already holds. A SaveData
        // constructor that sets a non-zero default would therefore turn a saved 0 back into that
        // default.
        if (data.resolution != 0)
        {
            // A protobuf tag is (field << 3) | wire type, so field 1 with Variant (0) gives header
            // byte 8. WriteInt32 writes a negative value as a sign-extended ten-byte varint, so -1
            // costs ten bytes but still reads back as -1.
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.resolution, writer);
        }
        if (data.quality != 0)
        {
            // Field 2 with Variant gives header 16, and a zero quality is left out like
            // resolution.
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.quality, writer);
        }
        // A true flag costs two bytes: header 24, which is (3 << 3) | 0, followed by the value 1.
        // A false flag is skipped like the other zero values.
        if (data.windowed)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(data.windowed, writer);
        }
        // Only null is skipped here. A zero-length string is still written, as a header followed
        // by a length of 0.
        if (data.lastLevel != null)
        {
            // Field 4 with wire type String (2), meaning length-delimited, gives header 34.
            // WriteString then writes the UTF-8 byte count as a varint, followed by the bytes.
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoWriter.WriteString(data.lastLevel, writer);
        }
        if (data.controls != null)
        {
            // Same length-delimited layout as field 4, with header 42.
            ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            ProtoWriter.WriteString(data.controls, writer);
        }
        if (data.soundVolume != 0)
        {
            // Floats go out as 4 fixed bytes. Since -0.0 == 0, negative zero is also omitted,
            // while NaN compares unequal to 0 and is written.
            ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, writer);
            // The header for field 6 with Fixed32 (5) is 53. It is followed by the four bytes of
            // the float's bit pattern in little-endian order, so the value round-trips exactly,
            // including NaN.
            ProtoWriter.WriteSingle(data.soundVolume, writer);
        }
        if (data.completedMissions != null)
        {
            // Each mission is its own field-7 record with its own length prefix. An empty list
            // writes nothing at all, so on read it cannot be told apart from a null list.
            foreach(var instance in data.completedMissions)
            {
                // Header 58, which is (7 << 3) | 2, marks a length-delimited nested message rather
                // than a string.
                ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
                // StartSubItem reserves the length prefix and EndSubItem fills it in. Every
                // StartSubItem needs its matching EndSubItem, or the output is corrupt.
                SubItemToken token = ProtoWriter.StartSubItem(instance, writer);
                // Elements must be non-null, because the nested Write calls GetType on its
                // argument and throws on null.
                Write(instance, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Protobuf cannot pack strings, so a list of three trophies becomes three separate field-8
        // records, each with its own header 66 and its own length.
        if (data.collectedTrophies != null)
        {
            foreach(var item in data.collectedTrophies)
            {
                // Strings are written one header per element, in list order. The reader appends
                // them in the same order, so order is preserved.
                ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
                ProtoWriter.WriteString(item, writer);
            }
        }
        // Fields 9, 10 and 11 below use the same one-record-per-element layout, with headers 74,
        // 82 and 90.
        if (data.collectedWeapon != null)
        {
            foreach(var item in data.collectedWeapon)
            {
                ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
                ProtoWriter.WriteString(item, writer);
            }
        }
        if (data.collectedNose != null)
        {
            foreach(var item in data.collectedNose)
            {
                ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
                ProtoWriter.WriteString(item, writer);
            }
        }
        if (data.collectedWing != null)
        {
            foreach(var item in data.collectedWing)
            {
                ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
                ProtoWriter.WriteString(item, writer);
            }
        }
        // Headers for fields 1 to 15 fit in one byte. Field 12 with Variant is header 96.
        if (data.highestInfLevel != 0)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.highestInfLevel, writer);
        }
        // Varints take 7 bits per byte, so a sparks value of 300 takes two bytes, 0xAC 0x02, and a
        // value below 128 takes one.
        if (data.sparks != 0)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.sparks, writer);
        }
        if (data.groundQuests != null)
        {
            // Unlike the single bool fields, false elements are written here too, so the list's
            // length and the position of each flag survive a round trip.
            foreach(var item in data.groundQuests)
            {
                // Bool lists are written unpacked, with one header per value. The reader also
                // accepts the packed form for these fields.
                ProtoWriter.WriteFieldHeader(14, WireType.Variant, writer);
                // Each flag costs two bytes, header 112 and a 0 or 1. Five flags therefore take 10
                // bytes. The packed form that the reader also accepts would take 7 bytes: header
                // 114, a length byte of 5 and five values.
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        // Each coordinate is checked on its own, so a spawn at (0, 2, 0) writes only field 16, and
        // the X and Z fields are absent.
        if (data.lastSpawnX != 0)
        {
            // Tag 125, which is (15 << 3) | 5, is the last tag that fits in a single byte.
            ProtoWriter.WriteFieldHeader(15, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(data.lastSpawnX, writer);
        }
        if (data.lastSpawnY != 0)
        {
            // From field 16 on, the tag is 128 or more and takes two varint bytes. Field 16 with
            // Fixed32 is tag 133.
            ProtoWriter.WriteFieldHeader(16, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(data.lastSpawnY, writer);
        }
        if (data.lastSpawnZ != 0)
        {
            ProtoWriter.WriteFieldHeader(17, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(data.lastSpawnZ, writer);
        }
        // The home spawn coordinates use the same per-axis omission as the last spawn, so each
        // zero axis is simply absent.
        if (data.homeSpawnX != 0)
        {
            ProtoWriter.WriteFieldHeader(18, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(data.homeSpawnX, writer);
        }
        if (data.homeSpawnY != 0)
        {
            ProtoWriter.WriteFieldHeader(19, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(data.homeSpawnY, writer);
        }
        if (data.homeSpawnZ != 0)
        {
            ProtoWriter.WriteFieldHeader(20, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(data.homeSpawnZ, writer);
        }
        // Fields 21, 22 and 23 are ints, and each is omitted on its own when zero.
        if (data.lastInfLevel != 0)
        {
            ProtoWriter.WriteFieldHeader(21, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.lastInfLevel, writer);
        }
        if (data.lastInfSparks != 0)
        {
            ProtoWriter.WriteFieldHeader(22, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.lastInfSparks, writer);
        }
        if (data.bestInfSparks != 0)
        {
            ProtoWriter.WriteFieldHeader(23, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.bestInfSparks, writer);
        }
        // givenItems uses field 24, tag 194, with one record per string in list order.
        if (data.givenItems != null)
        {
            foreach(var item in data.givenItems)
            {
                ProtoWriter.WriteFieldHeader(24, WireType.String, writer);
                ProtoWriter.WriteString(item, writer);
            }
        }
        if (data.upgradeLevels != null)
        {
            // The field-25 tag is 202, which takes two varint bytes. A dictionary with three
            // entries yields three field-25 records.
            foreach(var item in data.upgradeLevels)
            {
                ProtoWriter.WriteFieldHeader(25, WireType.String, writer);
                // Each dictionary entry becomes a nested message: key as field 1, value as field
                // 2. Entries are written in the dictionary's enumeration order.
                SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                // Overload resolution picks the KeyValuePair<string, int> Write, which emits the
                // key and value fields inside the block opened just above.
                Write(item, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Bool arrays use the same unpacked layout as the bool lists: one header per element,
        // false values included. Field 26 uses tag 208.
        if (data.acheivementsUnlockeds != null)
        {
            foreach(var item in data.acheivementsUnlockeds)
            {
                ProtoWriter.WriteFieldHeader(26, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        // Fields 27 to 31, 37, 39 and 40 repeat this layout for their own bool arrays, one record
        // per element.
        if (data.joyStickTutorials != null)
        {
            foreach(var item in data.joyStickTutorials)
            {
                ProtoWriter.WriteFieldHeader(27, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        if (data.touchTutorials != null)
        {
            foreach(var item in data.touchTutorials)
            {
                ProtoWriter.WriteFieldHeader(28, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        if (data.mouseTutorials != null)
        {
            foreach(var item in data.mouseTutorials)
            {
                ProtoWriter.WriteFieldHeader(29, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        if (data.keyboardTutorials != null)
        {
            foreach(var item in data.keyboardTutorials)
            {
                ProtoWriter.WriteFieldHeader(30, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        if (data.gamepadTutorials != null)
        {
            foreach(var item in data.gamepadTutorials)
            {
                ProtoWriter.WriteFieldHeader(31, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        // Field 32 with Variant is tag 256, which takes two bytes. The flag is written only when
        // true.
        if (data.gameUnlocked)
        {
            ProtoWriter.WriteFieldHeader(32, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(data.gameUnlocked, writer);
        }
        // Fields 33 to 36 are ints and, like the others, are dropped when zero. A stored 0 is
        // therefore represented by absence and depends on the target instance's value when read.
        if (data.currentWeap1 != 0)
        {
            ProtoWriter.WriteFieldHeader(33, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.currentWeap1, writer);
        }
        if (data.currentWeap2 != 0)
        {
            ProtoWriter.WriteFieldHeader(34, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.currentWeap2, writer);
        }
        if (data.currentNose != 0)
        {
            ProtoWriter.WriteFieldHeader(35, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.currentNose, writer);
        }
        if (data.currentWing != 0)
        {
            ProtoWriter.WriteFieldHeader(36, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.currentWing, writer);
        }
        // customizeTutorials is another bool array with the unpacked layout, under field 37.
        if (data.customizeTutorials != null)
        {
            foreach(var item in data.customizeTutorials)
            {
                ProtoWriter.WriteFieldHeader(37, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        // firstRun is written only when true. Data without field 38 leaves the target's firstRun
        // unchanged, so a new SaveData keeps whatever it starts with.
        if (data.firstRun)
        {
            ProtoWriter.WriteFieldHeader(38, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(data.firstRun, writer);
        }
        if (data.allyTutorials != null)
        {
            foreach(var item in data.allyTutorials)
            {
                ProtoWriter.WriteFieldHeader(39, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        if (data.platFormerTutorials != null)
        {
            foreach(var item in data.platFormerTutorials)
            {
                ProtoWriter.WriteFieldHeader(40, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(item, writer);
            }
        }
        // As with the other single strings, only null is skipped.
        if (data.uniqueUserID != null)
        {
            ProtoWriter.WriteFieldHeader(41, WireType.String, writer);
            ProtoWriter.WriteString(data.uniqueUserID, writer);
        }
        if (data.campaignCutsceneNeeded)
        {
            ProtoWriter.WriteFieldHeader(42, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(data.campaignCutsceneNeeded, writer);
        }
        // totalTimePlayed is a float, so large totals lose whole-number precision before they are
        // written: above 16,777,216, not every integer can be represented.
        if (data.totalTimePlayed != 0)
        {
            ProtoWriter.WriteFieldHeader(43, WireType.Fixed32, writer);
            ProtoWriter.WriteSingle(data.totalTimePlayed, writer);
        }
        // Fields 44 to 46 close the message. The reader does not depend on this order, because it
        // dispatches on each header separately.
        if (data.totalInfPlays != 0)
        {
            ProtoWriter.WriteFieldHeader(44, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.totalInfPlays, writer);
        }
        if (data.inkMultiplier != 0)
        {
            ProtoWriter.WriteFieldHeader(45, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.inkMultiplier, writer);
        }
        if (data.tokens != 0)
        {
            ProtoWriter.WriteFieldHeader(46, WireType.Variant, writer);
            ProtoWriter.WriteInt32(data.tokens, writer);
        }
    }

        /// <summary>
        /// Reads one SaveData message until the reader reports the end of the message or sub-item.
        /// When instance is non-null, decoded values are merged into it rather than replacing it
        /// wholesale. When it is null, an instance is created on the first field.
        /// </summary>
        private static SaveData Read(SaveData instance, ProtoReader reader)
        {
            // fieldNumber holds the current field number for the do-while loops below, which pass
            // it to TryReadFieldHeader to detect further headers of the same number.
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends
            // the loop.
            while((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                // Scalar cases overwrite, so when a scalar field repeats, its last occurrence
                // wins. Repeated cases append instead.
                switch (fieldNumber)
                {
                    case 1:
                        // Each case creates the instance on demand, whatever field comes first.
                        // NoteObject registers the new object with the reader as soon as it
                        // exists.
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // ReadInt32 decodes the varint. A ten-byte negative written by WriteInt32
                        // comes back as the same negative number.
                        instance.resolution = reader.ReadInt32();
                        break;
                    case 2:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.quality = reader.ReadInt32();
                        break;
                    case 3:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.windowed = reader.ReadBoolean();
                        break;
                    case 4:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // A null result leaves the existing value in place rather than overwriting
                        // it with null.
                        var lastLevel = reader.ReadString();
                        if(lastLevel != null)
                            instance.lastLevel = lastLevel;
                        break;
                    case 5:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Same null guard as field 4.
                        var controls = reader.ReadString();
                        if(controls != null)
                            instance.controls = controls;
                        break;
                    case 6:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // A Fixed32 value is copied bit for bit. A 0 never comes from Write,
                        // because zeros are omitted, but an explicit 0 in the data would still be
                        // applied here.
                        instance.soundVolume = reader.ReadSingle();
                        break;
                    case 7:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // If the instance already has a list, new missions are appended to it in
                        // place. A fresh list is made only when the member was null.
                        var oldCompletedMissions = instance.completedMissions;
                        // Example: an instance already holding 1 mission, read against data with 2
                        // field-7 records, ends with 3 missions in the same list object.
                        var completedMissionsList = oldCompletedMissions;
                        if(completedMissionsList == null)
                            completedMissionsList = new List<MissionClass>();
                        // Consecutive repeats of the same field number are consumed in one pass.
                        // TryReadFieldHeader advances only when the next header carries this
                        // number. A later, separated run of field 7 enters this case again and
                        // keeps appending.
                        do
                        {
                            // The sub-item's length bounds the nested Read. Its ReadFieldHeader
                            // returns 0 at the end of the mission's bytes, not at the end of the
                            // stream.
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Passing null makes the mission reader build a fresh MissionClass for
                            // each record, rather than merging into an existing one.
                            var missionClass = Read((MissionClass)null, reader);
                            // EndSubItem returns the reader to the outer SaveData message, just
                            // past the mission's bytes.
                            ProtoReader.EndSubItem(token, reader);
                            completedMissionsList.Add(missionClass);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        // The member is reassigned only when a new list was created here. An
                        // existing list was already filled in place.
                        if(completedMissionsList != oldCompletedMissions)
                            instance.completedMissions = completedMissionsList;
                        break;
                    case 8:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Unlike the single string fields, each value here is added exactly as
                        // ReadString returns it, with no null check.
                        var oldCollectedTrophies = instance.collectedTrophies;
                        var collectedTrophiesList = oldCollectedTrophies;
                        if(collectedTrophiesList == null)
                            collectedTrophiesList = new List<string>();
                        do
                        {
                            collectedTrophiesList.Add(reader.ReadString());
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if(collectedTrophiesList != oldCollectedTrophies)
                            instance.collectedTrophies = collectedTrophiesList;
                        break;
                    case 9:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Fields 9, 10, 11 and 24 use the same append-in-place steps as field 8,
                        // each on its own list.
                        var oldCollectedWeapon = instance.collectedWeapon;
                        var collectedWeaponList = oldCollectedWeapon;
                        if(collectedWeaponList == null)
                            collectedWeaponList = new List<string>();
                        do
                        {
                            collectedWeaponList.Add(reader.ReadString());
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if(collectedWeaponList != oldCollectedWeapon)
                            instance.collectedWeapon = collectedWeaponList;
                        break;
                    case 10:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var oldCollectedNose = instance.collectedNose;
                        var collectedNoseList = oldCollectedNose;
                        if(collectedNoseList == null)
                            collectedNoseList = new List<string>();
                        do
                        {
                            collectedNoseList.Add(reader.ReadString());
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if(collectedNoseList != oldCollectedNose)
                            instance.collectedNose = collectedNoseList;
                        break;
                    case 11:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var oldCollectedWing = instance.collectedWing;
                        var collectedWingList = oldCollectedWing;
                        if(collectedWingList == null)
                            collectedWingList = new List<string>();
                        do
                        {
                            collectedWingList.Add(reader.ReadString());
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if(collectedWingList != oldCollectedWing)
                            instance.collectedWing = collectedWingList;
                        break;
                    case 12:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.highestInfLevel = reader.ReadInt32();
                        break;
                    case 13:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.sparks = reader.ReadInt32();
                        break;
                    case 14:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Same in-place list handling as the string lists: an existing list keeps
                        // its elements, and new flags are added after them.
                        var oldGroundQuests = instance.groundQuests;
                        var groundQuestsList = oldGroundQuests;
                        if(groundQuestsList == null)
                            groundQuestsList = new List<bool>();
                        // WireType.String here means the packed encoding, one length-prefixed
                        // block of varints. Any other wire type is the unpacked form, one header
                        // per value. Both forms append to the same list.
                        if(reader.WireType == WireType.String)
                        {
                            // The packed block's length bounds the loop below, so a block with a
                            // length of 3 yields three flags.
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // HasSubValue reports whether bytes remain in the packed block. Packed
                            // values carry no per-value header.
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                groundQuestsList.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            // A do-while is needed because the header for the first value has
                            // already been read by the outer loop.
                            do
                            {
                                groundQuestsList.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        if(groundQuestsList != oldGroundQuests)
                            instance.groundQuests = groundQuestsList;
                        break;
                    case 15:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.lastSpawnX = reader.ReadSingle();
                        break;
                    case 16:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.lastSpawnY = reader.ReadSingle();
                        break;
                    case 17:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.lastSpawnZ = reader.ReadSingle();
                        break;
                    case 18:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.homeSpawnX = reader.ReadSingle();
                        break;
                    case 19:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.homeSpawnY = reader.ReadSingle();
                        break;
                    case 20:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.homeSpawnZ = reader.ReadSingle();
                        break;
                    case 21:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.lastInfLevel = reader.ReadInt32();
                        break;
                    case 22:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.lastInfSparks = reader.ReadInt32();
                        break;
                    case 23:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.bestInfSparks = reader.ReadInt32();
                        break;
                    case 24:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var oldGivenItems = instance.givenItems;
                        var givenItemsList = oldGivenItems;
                        if(givenItemsList == null)
                            givenItemsList = new List<string>();
                        do
                        {
                            givenItemsList.Add(reader.ReadString());
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if(givenItemsList != oldGivenItems)
                            instance.givenItems = givenItemsList;
                        break;
                    case 25:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Entries are added into the existing dictionary when there is one, so
                        // loading into a populated instance merges with its contents.
                        var oldUpgradeLevels = instance.upgradeLevels;
                        var upgradeLevelsDictionary = oldUpgradeLevels;
                        if(upgradeLevelsDictionary == null)
                            upgradeLevelsDictionary = new Dictionary<string, int>();
                        do
                        {
                            // Each entry is its own length-delimited message, so the nested Read
                            // stops at the end of that entry.
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Each entry starts from a default pair, so a missing key stays null
                            // and a missing value stays 0.
                            var entry = Read(default(KeyValuePair<string, int>), reader);
                            ProtoReader.EndSubItem(token, reader);
                            ((ICollection<KeyValuePair<string, int>>)upgradeLevelsDictionary).Add(entry);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if(upgradeLevelsDictionary != oldUpgradeLevels)
                            instance.upgradeLevels = upgradeLevelsDictionary;
                        break;
                    case 26:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var oldAcheivementsUnlockeds = instance.acheivementsUnlockeds;
                        // Array members cannot grow, so values are first gathered into a list and
                        // then joined onto the old array.
                        var newAcheivementsUnlockeds = new List<bool>();
                        // Packed and unpacked input are handled as for field 14, both adding to
                        // the temporary list.
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newAcheivementsUnlockeds.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newAcheivementsUnlockeds.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        // The new array holds the old elements followed by the newly read ones. So
                        // reading into an instance that already has flags appends rather than
                        // replaces. For example, an old length of 3 plus 2 decoded values gives a
                        // length-5 array: old values at 0 to 2, new ones at 3 and 4.
                        int oldAcheivementsUnlockedsLength;
                        if (oldAcheivementsUnlockeds == null)
                            oldAcheivementsUnlockedsLength = 0;
                        else
                            oldAcheivementsUnlockedsLength = oldAcheivementsUnlockeds.Length;
                        var newAcheivementsUnlockedsArray = new bool[oldAcheivementsUnlockedsLength + newAcheivementsUnlockeds.Count];
                        // A null or empty old array contributes nothing, so the copy is skipped.
                        if(oldAcheivementsUnlockedsLength != 0)
                            oldAcheivementsUnlockeds.CopyTo(newAcheivementsUnlockedsArray, 0);
                        // List<T>.CopyTo places the new values right after the old ones. With an
                        // old length of 0, they start at index 0.
                        newAcheivementsUnlockeds.CopyTo(newAcheivementsUnlockedsArray, oldAcheivementsUnlockedsLength);
                        // A new array object is assigned even when no values were decoded, so any
                        // other reference to the old array no longer matches this member.
                        instance.acheivementsUnlockeds = newAcheivementsUnlockedsArray;
                        break;
                    case 27:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Fields 27 to 31 repeat the gather-then-concatenate steps of field 26,
                        // each for its own array.
                        var oldJoyStickTutorials = instance.joyStickTutorials;
                        var newJoyStickTutorials = new List<bool>();
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newJoyStickTutorials.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newJoyStickTutorials.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        int oldJoyStickTutorialsLength;
                        if (oldJoyStickTutorials == null)
                            oldJoyStickTutorialsLength = 0;
                        else
                            oldJoyStickTutorialsLength = oldJoyStickTutorials.Length;
                        var newJoyStickTutorialsArray = new bool[oldJoyStickTutorialsLength + newJoyStickTutorials.Count];
                        if(oldJoyStickTutorialsLength != 0)
                            oldJoyStickTutorials.CopyTo(newJoyStickTutorialsArray, 0);
                        newJoyStickTutorials.CopyTo(newJoyStickTutorialsArray, oldJoyStickTutorialsLength);
                        instance.joyStickTutorials = newJoyStickTutorialsArray;
                        break;
                    case 28:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var oldTouchTutorials = instance.touchTutorials;
                        var newTouchTutorials = new List<bool>();
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newTouchTutorials.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newTouchTutorials.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        int oldTouchTutorialsLength;
                        if (oldTouchTutorials == null)
                            oldTouchTutorialsLength = 0;
                        else
                            oldTouchTutorialsLength = oldTouchTutorials.Length;
                        var newTouchTutorialsArray = new bool[oldTouchTutorialsLength + newTouchTutorials.Count];
                        if(oldTouchTutorialsLength != 0)
                            oldTouchTutorials.CopyTo(newTouchTutorialsArray, 0);
                        newTouchTutorials.CopyTo(newTouchTutorialsArray, oldTouchTutorialsLength);
                        instance.touchTutorials = newTouchTutorialsArray;
                        break;
                    case 29:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Same steps as field 26. Old mouse flags stay at the front of the new
                        // array.
                        var oldMouseTutorials = instance.mouseTutorials;
                        var newMouseTutorials = new List<bool>();
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newMouseTutorials.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newMouseTutorials.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        int oldMouseTutorialsLength;
                        if (oldMouseTutorials == null)
                            oldMouseTutorialsLength = 0;
                        else
                            oldMouseTutorialsLength = oldMouseTutorials.Length;
                        var newMouseTutorialsArray = new bool[oldMouseTutorialsLength + newMouseTutorials.Count];
                        if(oldMouseTutorialsLength != 0)
                            oldMouseTutorials.CopyTo(newMouseTutorialsArray, 0);
                        newMouseTutorials.CopyTo(newMouseTutorialsArray, oldMouseTutorialsLength);
                        instance.mouseTutorials = newMouseTutorialsArray;
                        break;
                    case 30:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var oldKeyboardTutorials = instance.keyboardTutorials;
                        var newKeyboardTutorials = new List<bool>();
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newKeyboardTutorials.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newKeyboardTutorials.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        int oldKeyboardTutorialsLength;
                        if (oldKeyboardTutorials == null)
                            oldKeyboardTutorialsLength = 0;
                        else
                            oldKeyboardTutorialsLength = oldKeyboardTutorials.Length;
                        var newKeyboardTutorialsArray = new bool[oldKeyboardTutorialsLength + newKeyboardTutorials.Count];
                        if(oldKeyboardTutorialsLength != 0)
                            oldKeyboardTutorials.CopyTo(newKeyboardTutorialsArray, 0);
                        newKeyboardTutorials.CopyTo(newKeyboardTutorialsArray, oldKeyboardTutorialsLength);
                        instance.keyboardTutorials = newKeyboardTutorialsArray;
                        break;
                    case 31:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Same steps as field 26. Old gamepad flags stay at the front of the new
                        // array.
                        var oldGamepadTutorials = instance.gamepadTutorials;
                        var newGamepadTutorials = new List<bool>();
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newGamepadTutorials.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newGamepadTutorials.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        int oldGamepadTutorialsLength;
                        if (oldGamepadTutorials == null)
                            oldGamepadTutorialsLength = 0;
                        else
                            oldGamepadTutorialsLength = oldGamepadTutorials.Length;
                        var newGamepadTutorialsArray = new bool[oldGamepadTutorialsLength + newGamepadTutorials.Count];
                        if(oldGamepadTutorialsLength != 0)
                            oldGamepadTutorials.CopyTo(newGamepadTutorialsArray, 0);
                        newGamepadTutorials.CopyTo(newGamepadTutorialsArray, oldGamepadTutorialsLength);
                        instance.gamepadTutorials = newGamepadTutorialsArray;
                        break;
                    case 32:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // ReadFieldHeader has already decoded the two-byte field-32 tag, so only
                        // the flag value is read here.
                        instance.gameUnlocked = reader.ReadBoolean();
                        break;
                    case 33:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.currentWeap1 = reader.ReadInt32();
                        break;
                    case 34:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.currentWeap2 = reader.ReadInt32();
                        break;
                    case 35:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.currentNose = reader.ReadInt32();
                        break;
                    case 36:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.currentWing = reader.ReadInt32();
                        break;
                    case 37:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // customizeTutorials, allyTutorials and platFormerTutorials (fields 37, 39
                        // and 40) follow the same steps as field 26.
                        var oldCustomizeTutorials = instance.customizeTutorials;
                        var newCustomizeTutorials = new List<bool>();
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newCustomizeTutorials.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newCustomizeTutorials.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        int oldCustomizeTutorialsLength;
                        if (oldCustomizeTutorials == null)
                            oldCustomizeTutorialsLength = 0;
                        else
                            oldCustomizeTutorialsLength = oldCustomizeTutorials.Length;
                        var newCustomizeTutorialsArray = new bool[oldCustomizeTutorialsLength + newCustomizeTutorials.Count];
                        if(oldCustomizeTutorialsLength != 0)
                            oldCustomizeTutorials.CopyTo(newCustomizeTutorialsArray, 0);
                        newCustomizeTutorials.CopyTo(newCustomizeTutorialsArray, oldCustomizeTutorialsLength);
                        instance.customizeTutorials = newCustomizeTutorialsArray;
                        break;
                    case 38:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.firstRun = reader.ReadBoolean();
                        break;
                    case 39:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var oldAllyTutorials = instance.allyTutorials;
                        var newAllyTutorials = new List<bool>();
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newAllyTutorials.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newAllyTutorials.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        int oldAllyTutorialsLength;
                        if (oldAllyTutorials == null)
                            oldAllyTutorialsLength = 0;
                        else
                            oldAllyTutorialsLength = oldAllyTutorials.Length;
                        var newAllyTutorialsArray = new bool[oldAllyTutorialsLength + newAllyTutorials.Count];
                        if(oldAllyTutorialsLength != 0)
                            oldAllyTutorials.CopyTo(newAllyTutorialsArray, 0);
                        newAllyTutorials.CopyTo(newAllyTutorialsArray, oldAllyTutorialsLength);
                        instance.allyTutorials = newAllyTutorialsArray;
                        break;
                    case 40:
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var oldPlatFormerTutorials = instance.platFormerTutorials;
                        var newPlatFormerTutorials = new List<bool>();
                        if(reader.WireType == WireType.String)
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            while (ProtoReader.HasSubValue(WireType.Variant, reader))
                                newPlatFormerTutorials.Add(reader.ReadBoolean());
                            ProtoReader.EndSubItem(token, reader);
                        }
                        else
                        {
                            do
                            {
                                newPlatFormerTutorials.Add(reader.ReadBoolean());
                            } while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        int oldPlatFormerTutorialsLength;
                        if (oldPlatFormerTutorials == null)
                            oldPlatFormerTutorialsLength = 0;
                        else
                            oldPlatFormerTutorialsLength = oldPlatFormerTutorials.Length;
                        var newPlatFormerTutorialsArray = new bool[oldPlatFormerTutorialsLength + newPlatFormerTutorials.Count];
                        if(oldPlatFormerTutorialsLength != 0)
                            oldPlatFormerTutorials.CopyTo(newPlatFormerTutorialsArray, 0);
                        newPlatFormerTutorials.CopyTo(newPlatFormerTutorialsArray, oldPlatFormerTutorialsLength);
                        instance.platFormerTutorials = newPlatFormerTutorialsArray;
                        break;
                    case 41:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // A null result keeps the existing uniqueUserID, as for fields 4 and 5.
                        var uniqueUserID = reader.ReadString();
                        if(uniqueUserID != null)
                            instance.uniqueUserID = uniqueUserID;
                        break;
                    case 42:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.campaignCutsceneNeeded = reader.ReadBoolean();
                        break;
                    case 43:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.totalTimePlayed = reader.ReadSingle();
                        break;
                    case 44:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.totalInfPlays = reader.ReadInt32();
                        break;
                    case 45:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.inkMultiplier = reader.ReadInt32();
                        break;
                    case 46:
                        if(instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        instance.tokens = reader.ReadInt32();
                        break;
                    default:
                        // The instance is created even when only unknown fields arrive, so a
                        // message made only of unknown fields yields a default SaveData from
                        // inside the loop.
                        if (instance == null)
                        {
                            instance = new SaveData();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Unknown field numbers are skipped, so data carrying extra fields still
                        // loads with those fields ignored.
                        reader.SkipField();
                        break;
                }
            }
            // An empty message still yields a default SaveData rather than null.
            if(instance == null)
            {
                instance = new SaveData();
                ProtoReader.NoteObject(instance, reader);
            }
            // When a non-null instance was passed in, the same object is returned, with the
            // decoded fields merged into it.
            return instance;
        }

    /// <summary>
    /// Writes one mission as fields 1 (name), 2 (scene) and 3 (high score). Null strings and a zero
    /// score are omitted.
    /// </summary>
    private static void Write(MissionClass instance, ProtoWriter writer)
    {
        // As for SaveData, a null instance throws here when GetType is called.
        var actualType = instance.GetType();
        // Exact-type check, the same as for SaveData.
        if (actualType != typeof(MissionClass))
            TypeModel.ThrowUnexpectedSubtype(typeof(MissionClass), actualType);

        // Field 1 with String gives header 10. mName and mScene are each skipped only when null.
        if (instance.mName != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(instance.mName, writer);
        }
        if (instance.mScene != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(instance.mScene, writer);
        }
        // A highScore of 0 is left out, and a negative score becomes a ten-byte varint like the
        // other ints.
        if (instance.highScore != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(instance.highScore, writer);
        }
    }

        /// <summary>
        /// Reads one mission with the same merge-into-existing and create-on-first-field rules as
        /// the SaveData reader.
        /// </summary>
        private static MissionClass Read(MissionClass instance, ProtoReader reader)
        {
            int fieldNumber;
            // Inside a field-7 sub-item, ReadFieldHeader returns 0 at the end of that mission's
            // bytes, so the outer SaveData fields are not reached from here.
            while((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        if(instance == null)
                        {
                            instance = new MissionClass();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var mName = reader.ReadString();
                        if(mName != null)
                            instance.mName = mName;
                        break;
                    case 2:
                        if(instance == null)
                        {
                            instance = new MissionClass();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        var mScene = reader.ReadString();
                        if(mScene != null)
                            instance.mScene = mScene;
                        break;
                    case 3:
                        if(instance == null)
                        {
                            instance = new MissionClass();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // A repeated field 3 overwrites, so the last high score in the record
                        // wins.
                        instance.highScore = reader.ReadInt32();
                        break;
                    default:
                        if (instance == null)
                        {
                            instance = new MissionClass();
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // Unknown mission fields are skipped and not stored anywhere.
                        reader.SkipField();
                        break;
                }
            }
            // An empty mission record still produces a MissionClass, so the completed-missions
            // list never receives a null from here.
            if(instance == null)
            {
                instance = new MissionClass();
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }

    /// <summary>
    /// Writes a dictionary entry as a two-field message.
    /// </summary>
    private static void Write(KeyValuePair<string, int> instance, ProtoWriter writer)
    {
        // A null key is omitted.
        if (instance.Key != null)
        {
            // Header 10 for field 1 with String. A key such as "a" adds a length of 1 and its one
            // byte.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(instance.Key, writer);
        }
        // Unlike the other numeric fields, the value is always written, even when it is 0. An
        // entry with level 0 still carries an explicit value field.
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        // Example: key "a" and value 5 give the body 10, 1, 97, 16, 5, which is 5 bytes. Inside
        // SaveData this becomes the two-byte tag 202, a length byte of 5 and the body, 8 bytes in
        // all.
        ProtoWriter.WriteInt32(instance.Value, writer);
    }

        /// <summary>
        /// Starts from the supplied pair's key and value and overrides only those fields present in
        /// the data. Fields missing from the data keep the supplied values.
        /// </summary>
        private static KeyValuePair<string, int> Read(KeyValuePair<string, int> instance, ProtoReader reader)
        {
            // Working copies start from the supplied pair, so fields absent from the data keep its
            // key and value.
            var key = instance.Key;
            var value = instance.Value;
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        // A null string result leaves the previous key, matching the null guards
                        // in the other readers.
                        var readKey = reader.ReadString();
                        if(readKey != null)
                            key = readKey;
                        break;
                    case 2:
                        // A repeated field 2 overwrites, so the last value wins.
                        value = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
            // KeyValuePair is immutable, so the result is a new pair built from the merged key and
            // value.
            return new KeyValuePair<string, int>(key, value);
        }

    /// <summary>
    /// Dispatches on the key from GetKeyImpl. A key outside 0 to 2 falls through and writes
    /// nothing.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoWriter writer)
    {
        // value must match the type for the key, or the casts throw InvalidCastException. Key 2
        // unboxes, so a null value there throws NullReferenceException.
        switch (key)
        {
            case 0: Write((SaveData) value, writer); break;
            case 1: Write((MissionClass) value, writer); break;
            case 2: Write((KeyValuePair<string, int>) value, writer); break;
        }
    }

    /// <summary>
    /// Returns null for a key outside 0 to 2.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoReader reader)
    {
        // value may be null, in which case each reader builds a new object. A non-null value is
        // merged into and returned.
        switch (key)
        {
            // Casting null to SaveData or MissionClass is allowed, so both of these cases accept a
            // null value.
            case 0: return Read((SaveData) value, reader);
            case 1: return Read((MissionClass) value, reader);
            // This goes through a helper because unboxing a null object straight to KeyValuePair
            // would throw NullReferenceException.
            case 2: return ReadKeyValuePair(value, reader);
        }
        // Reached only when the key is not 0, 1 or 2.
        return null;
    }

    /// <summary>
    /// value is a boxed pair or null. Null reads into a default pair, so absent fields come back as
    /// a null key and a value of 0.
    /// </summary>
    internal static object ReadKeyValuePair(object value, ProtoReader reader)
    {
        // The unbox copies the pair. Read returns a new pair, so the boxed original is not
        // changed.
        if (value != null)
            return Read((KeyValuePair<string, int>) value, reader);
        // With a null value, reading starts from a pair with a null key and a value of 0, which
        // field data then overrides.
        return Read(default(KeyValuePair<string, int>), reader);
    }

    /// <summary>
    /// The order here fixes the keys 0, 1 and 2 that GetKeyImpl returns and the switches in
    /// Serialize and Deserialize expect. Reordering or inserting a type means updating both
    /// switches to match.
    /// </summary>
    private static readonly Type[] knownTypes = new Type[]{ typeof(SaveData), typeof(MissionClass), typeof(KeyValuePair<string, int>) };
}
