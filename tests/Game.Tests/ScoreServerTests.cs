using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using GameService;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Forms built as DataSend and Ranking build them, sent by WWW to the game's own
    /// addresses, reach the ScoreServer stand-in through GAME_SERVER; the replies are read the way
    /// those classes read them.</summary>
    public class ScoreServerTests : EngineTest
    {
        readonly ScoreServer server;
        readonly string saved = Environment.GetEnvironmentVariable("GAME_SERVER");

        public ScoreServerTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = ScoreServer.Start(port);
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER", saved);
            server.Dispose();
            base.Dispose();
        }

        /// <summary>Posts name=value pairs to a Service1.asmx method and parses the reply.</summary>
        static XmlDocument Send(string method, params string[] fields)
        {
            WWWForm form = new WWWForm();
            for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
            WWW con = new WWW("http://www.racing-scores.example/Service1.asmx/" + method, form);
            for (int i = 0; i < 100 && !con.isDone; i++) Run(Engine.frameTime);
            Assert.Null(con.error);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(con.data);
            return doc;
        }

        static string Status(XmlDocument reply) { return reply.GetElementsByTagName("status")[0].InnerText; }

        static List<string> Users(XmlDocument ranking, string championship)
        {
            List<string> rows = new List<string>();
            foreach (XmlElement u in ((XmlElement)ranking.GetElementsByTagName(championship).Item(0)).GetElementsByTagName("user"))
                rows.Add(u.GetAttribute("name") + " " + u.GetAttribute("points") + " " + u.GetAttribute("time"));
            return rows;
        }

        [Fact]
        public void RegisteredPlayersAreRankedUnderTheirChampionship()
        {
            Assert.Equal("0", Status(Send("RegisterPoints", "p_name", "Ana Beatriz", "p_email", "ana@example.com",
                "p_points", "120", "p_time", "83,456", "p_championship", "2", "p_key", "Chave")));
            Assert.Equal("0", Status(Send("RegisterPoints2User", "p_name1", "Bia", "p_name2", "Caio",
                "p_email1", "bia@example.com", "p_email2", "caio@example.com", "p_points1", "90", "p_points2", "150",
                "p_time1", "70,5", "p_time2", "99", "p_championship", "2", "p_key1", "Chave", "p_key2", "Chave")));
            Assert.Equal("0", Status(Send("RegisterPoints", "p_name", "Duda", "p_email", "duda@example.com",
                "p_points", "10", "p_time", "50", "p_championship", "3", "p_key", "Chave")));

            XmlDocument ranking = Send("getRanking", "lixo", "1");
            Assert.Empty(Users(ranking, "standard"));
            Assert.Equal(new[] { "Caio 150 99", "Ana Beatriz 120 83.456", "Bia 90 70.5" }, Users(ranking, "master"));
            Assert.Equal(new[] { "Duda 10 50" }, Users(ranking, "expert"));
        }

        [Fact]
        public void AMissingFieldIsAnsweredWithStatusOneAndNothingIsStored()
        {
            XmlDocument reply = Send("RegisterPoints", "p_name", "Ana", "p_email", "ana@example.com",
                "p_points", "5", "p_championship", "1", "p_key", "Chave");
            Assert.Equal("1", Status(reply));
            Assert.Contains("p_time", reply.GetElementsByTagName("error")[0].InnerText);
            Assert.Equal(0, Send("getRanking", "lixo", "0").GetElementsByTagName("user").Count);
        }
    }
}
