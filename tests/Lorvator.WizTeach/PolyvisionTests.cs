using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lorvator.WizTeach.Polyvision;
using PVServer;
using Xunit;

namespace Tests.WizTeachPolyvision
{
    public class PolyvisionTests
    {
        static void WaitFor(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(10);
        }

        [Fact]
        public void ApiListsTheDriversBoardsAndRaisesPointEventsForItsInk()
        {
            var responses = new List<ResponseEventArgs>();
            var points = new List<APIPoint>();
            using (var server = new PolyvisionServer(0, 3, new PolyvisionServer.Board { Handle = 11, Type = (short)BoardType.WNT, Width = 60000, Height = 45000 },
                new PolyvisionServer.Board { Handle = 12, Type = (short)BoardType.IP17, Width = 48000, Height = 36000 }))
            {
                var api = new API(server.Port);
                api.responseEvent += (sender, e) => { lock (responses) responses.Add(e); };
                api.pointEvent += (sender, e) => { lock (points) points.Add(e.point); };

                api.getBoardList();
                WaitFor(() => responses.Count == 1);
                var boards = api.getBoards();
                Assert.Equal(new[] { 11, 12 }, boards.ConvertAll(b => b.handle));
                Assert.Equal(BoardType.IP17, boards[1].type);
                Assert.Equal(45000, boards[0].height);

                api.openBoard(boards[0], false);
                WaitFor(() => responses.Count == 2);
                api.receivePointData(boards[0]);
                WaitFor(() => responses.Count == 3);
                Assert.Equal(ErrorCode.OK, responses[2].error);

                server.SendInk(11, 1, 120, 340, 25, false);
                server.SendInk(11, 1, 130, 350, 0, true);
                WaitFor(() => points.Count == 2);
                api.stopThread();
            }

            Assert.Equal(new[] { 120, 340, 25 }, new[] { points[0].x, points[0].y, points[0].pressure });
            Assert.False(points[0].penUp);
            Assert.True(points[1].penUp);
        }

        // Two requests sent before any reply: each reply is credited to its own command, in the order asked.
        [Fact]
        public void RepliesToQueuedRequestsAreCreditedToTheirCommandsInOrder()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var responses = new List<ResponseEventArgs>();
                var api = new API(((IPEndPoint)listener.LocalEndpoint).Port);
                api.responseEvent += (sender, e) => { lock (responses) responses.Add(e); };
                using (var client = listener.AcceptTcpClient())
                {
                    api.getBoardList();
                    api.openBoard(new APIBoard { handle = 11 }, false);
                    var reader = new BinaryReader(client.GetStream());
                    reader.ReadBytes(6 + 6 + 8);
                    // The board list {RESPONSE, OK, one 14-byte board}, then the open {RESPONSE, OK, no data}.
                    var w = new BinaryWriter(client.GetStream());
                    w.Write(0); w.Write(0); w.Write(14);
                    w.Write(11); w.Write((short)BoardType.WNT); w.Write(60000); w.Write(45000);
                    w.Write(0); w.Write(0); w.Write(0);

                    WaitFor(() => responses.Count == 2);
                    api.stopThread();
                }
                Assert.Equal(new[] { API.API_GET_BOARD_LIST, 2 }, responses.ConvertAll(r => r.value));
                Assert.Equal(new[] { 11 }, api.getBoards().ConvertAll(b => b.handle));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void BoardListReplyThatArrivesInPiecesKeepsEveryBoard()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var responses = new List<ResponseEventArgs>();
                var api = new API(((IPEndPoint)listener.LocalEndpoint).Port);
                api.responseEvent += (sender, e) => { lock (responses) responses.Add(e); };
                using (var client = listener.AcceptTcpClient())
                {
                    api.getBoardList();
                    NetworkStream stream = client.GetStream();
                    stream.Read(new byte[64], 0, 64);
                    // Reply {type RESPONSE, OK, 28 data bytes}, then two 14-byte boards; the second comes later.
                    var reply = new MemoryStream();
                    var w = new BinaryWriter(reply);
                    w.Write(0); w.Write(0); w.Write(28);
                    w.Write(11); w.Write((short)BoardType.WNT); w.Write(60000); w.Write(45000);
                    stream.Write(reply.ToArray(), 0, (int)reply.Length);
                    Thread.Sleep(300);
                    reply.SetLength(0);
                    w.Write(12); w.Write((short)BoardType.IP17); w.Write(48000); w.Write(36000);
                    stream.Write(reply.ToArray(), 0, (int)reply.Length);

                    WaitFor(() => responses.Count == 1);
                    Assert.Equal(new[] { 11, 12 }, api.getBoards().ConvertAll(b => b.handle));
                    api.stopThread();
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
