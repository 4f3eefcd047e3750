/*
 * Tests the remoting serializers that RemotingTypeCatch builds from an interface's method
 * signatures, and the registry that RegAssembly fills. The first test writes a mixed argument list
 * and a nested return value to streams, reads them back, and compares them field by field. The
 * second registers the assembly of IPlayer and finds the same interface and method entries by id,
 * by type and by name. IMixedCalls is used only by the first test. Its eleven parameters cover
 * subclassed data, nested generic collections, a Guid, an enum, a DateTime, arrays with null
 * entries, the game's own Queue and a null string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Game.Battles.Datas;
using Game.Data;
using Game.Messages;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The RemotingGuid value is the same byte later passed to RemotingTypeCatch, and it becomes
    /// the type key of the interface's methods.
    /// </summary>
    [RemotingGuid(eRemotingObjectType.Test)]
    public interface IMixedCalls
    {
        /// <summary>
        /// MsgMethod(7) gives Mixed its method id. The nested generic return type lets the result
        /// serializer be checked as well.
        /// </summary>
        [MsgMethod(7)]
        Dictionary<Guid, List<ObjectBattleAsyncData>> Mixed(ObjectBattleAsyncData data, BattleStateData state,
            Dictionary<int, List<int>> votes, Guid guid, GameItemType type, SysBuffer buff, string name,
            DateTime time, ObjectBattleAsyncData[] datas, Game.Collections.Queue<int> queue, string none);
    }

    public class SerializerTests
    {
        [Fact]
        public void ParamsAndResultRoundTripThroughTheMethodSerializers()
        {
            // The catch is built straight from the interface, without being registered in
            // GameRemotingTypeMgr.
            MethodCallInfo method = new RemotingTypeCatch(typeof(IMixedCalls), (byte)eRemotingObjectType.Test).Find("Mixed");
            Guid guid = Guid.NewGuid();
            DateTime time = new DateTime(2017, 4, 21, 10, 30, 0, DateTimeKind.Utc);
            Game.Collections.Queue<int> queue = new Game.Collections.Queue<int>();
            queue.Add(5);
            queue.Add(6);
            // Two arguments are subclasses of their declared parameter types:
            // PlayerBattleAsyncData for ObjectBattleAsyncData and TalkData for BattleStateData.
            // The round trip passes only if the serializer records each object's runtime type.
            object[] args = new object[]
            {
                new PlayerBattleAsyncData { id = 3, pos = 7, video_sn = "sn" },
                new TalkData { talking_pos = 2, is_add_time = true },
                new Dictionary<int, List<int>> { { 1, new List<int> { 4, 5 } }, { 2, new List<int>() } },
                guid,
                GameItemType.HeadFrame,
                new SysBuffer { data = new byte[] { 1, 2, 3 } },
                "name",
                time,
                new ObjectBattleAsyncData[] { new ObjectBattleAsyncData { id = 9 }, null },
                queue,
                null,
            };

            MemoryStream stream = new MemoryStream();
            method.inParamsSerializer.Serialize(stream, args);
            // A marker byte follows the arguments. Reading it back right after Deserialize proves
            // the reader used up exactly the bytes that were written, no more and no fewer.
            stream.WriteByte(0xAB);
            stream.Position = 0;
            // Deserialize fills an array the caller supplies, sized by paramCount (11 for Mixed).
            object[] back = new object[method.paramCount];
            method.inParamsSerializer.Deserialize(stream, back);
            Assert.Equal(0xAB, stream.ReadByte());

            PlayerBattleAsyncData player = Assert.IsType<PlayerBattleAsyncData>(back[0]);
            Assert.Equal(3, player.id);
            Assert.Equal(7, player.pos);
            Assert.Equal("sn", player.video_sn);
            TalkData talk = Assert.IsType<TalkData>(back[1]);
            Assert.Equal(2, talk.talking_pos);
            Assert.True(talk.is_add_time);
            Dictionary<int, List<int>> votes = (Dictionary<int, List<int>>)back[2];
            Assert.Equal(new List<int> { 4, 5 }, votes[1]);
            // An empty list must come back as an empty list, not as null.
            Assert.Empty(votes[2]);
            Assert.Equal(guid, back[3]);
            Assert.Equal(GameItemType.HeadFrame, back[4]);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((SysBuffer)back[5]).data);
            Assert.Equal("name", back[6]);
            Assert.Equal(time, back[7]);
            ObjectBattleAsyncData[] datas = (ObjectBattleAsyncData[])back[8];
            Assert.Equal(9, datas[0].id);
            // A null element inside an array keeps its position and stays null.
            Assert.Null(datas[1]);
            Assert.Equal(new int[] { 5, 6 }, ((Game.Collections.Queue<int>)back[9]).ToArray());
            // The null string argument comes back null, not as an empty string.
            Assert.Null(back[10]);

            Dictionary<Guid, List<ObjectBattleAsyncData>> result = new Dictionary<Guid, List<ObjectBattleAsyncData>>
            {
                { guid, new List<ObjectBattleAsyncData> { new PlayerBattleAsyncData { ply_id = 11 } } },
            };
            stream = new MemoryStream();
            method.returnTypeSerializer.Serialize(stream, result);
            stream.Position = 0;
            // The return serializer takes null as its second argument and returns the value it
            // reads.
            Dictionary<Guid, List<ObjectBattleAsyncData>> resultBack = (Dictionary<Guid, List<ObjectBattleAsyncData>>)method.returnTypeSerializer.Deserialize(stream, null);
            // The list element comes back as the subclass with ply_id intact, even though the
            // declared element type is ObjectBattleAsyncData.
            Assert.Equal(11, Assert.IsType<PlayerBattleAsyncData>(resultBack[guid][0]).ply_id);
        }

        [Fact]
        public void RegAssemblyFindsInterfacesAndMethodsByIdAndName()
        {
            // The lookups below go through GameRemotingTypeMgr.singleton, not through the instance
            // created here.
            new GameRemotingTypeMgr().RegAssembly(typeof(IPlayer).Assembly);

            RemotingTypeCatch player = GameRemotingTypeMgr.singleton.FindTypeByID((byte)eRemotingObjectType.Player);
            Assert.Same(player, GameRemotingTypeMgr.singleton.FindByType(typeof(IPlayer)));
            Assert.Equal(typeof(IPlayer).FullName, player.fullName);

            MethodCallInfo joinRoom = player.Find("JoinRoom");
            // A method's key has two parts: the method part is its GameWorldMsg value, and the
            // type part is the id of the owning interface.
            Assert.Equal((ushort)GameWorldMsg.JoinRoom, joinRoom.id.mMethodKey);
            Assert.Equal(player.id, joinRoom.id.mTypeKey);
            Assert.Equal(2, joinRoom.paramCount);
            // A Key put together by hand from the same two parts must find the identical
            // MethodCallInfo object.
            RemotingTypeCatch.Key key = new RemotingTypeCatch.Key { mTypeKey = player.id, mMethodKey = (ushort)GameWorldMsg.JoinRoom };
            Assert.Same(joinRoom, player.FindByID(key));
            // needResult is set for calls that return a value, like GetBattleDatas, and not for
            // JoinRoom.
            Assert.True(player.Find("GetBattleDatas").needResult);
            Assert.False(joinRoom.needResult);

            // A second interface from the same assembly must be registered as well.
            Assert.NotNull(GameRemotingTypeMgr.singleton.FindByType(typeof(IServerBattleScene)));
        }
    }
}
