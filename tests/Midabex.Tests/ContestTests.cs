using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ContestTests
{
    const string XML = "<ContestInfo><ConfigurationName>Mision1</ConfigurationName>"
                       + "<MenuMessage>Contest on {0}</MenuMessage><GameMessage>You played the contest mission {0}</GameMessage></ContestInfo>";

    static string File(string text)
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        System.IO.File.WriteAllText(path, text);
        return new Uri(path).AbsoluteUri;
    }

    /// <summary>
    /// Points at a random temp file that is never written, so the read fails and the fetch ends
    /// with an error.
    /// </summary>
    static string Missing() => new Uri(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).AbsoluteUri;

    /// <summary>
    /// Reloading the menu scene and running three frames fetches the contest again from the given
    /// URLs.
    /// </summary>
    static void Menu(params string[] urls)
    {
        SocialScene.ContestUrls = urls;
        GameMgr.Instance.LoadScene(GameMgr.SCENE_MENU);
        EngineLoop.Run(3);
    }

    [Fact]
    public void TheMenuShowsTheContestFromTheFirstServerThatAnswersOnceAndTheMissionEndShowsItsMessage()
    {
        // Port 0 lets the system pick a free port, read back on the next lines for the URL.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint) listener.LocalEndpoint).Port;
        // The server accepts one connection, reads one chunk of up to 4096 bytes without parsing
        // it, and answers a fixed 200 response with the XML and a matching Content-Length.
        Task server = Task.Run(() =>
        {
            using (var client = listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                var request = new byte[4096];
                stream.Read(request, 0, request.Length);
                byte[] body = Encoding.UTF8.GetBytes(XML);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        });
        try
        {
            // The missing file comes first, so the contest must come from the next URL, the HTTP
            // server.
            SocialScene.StartGame(null, Missing(), "http://127.0.0.1:" + port + "/concurso.xml");
            // The server answers in real time, while the frames go by.
            Assert.True(EngineLoop.RunUntil(() => { Thread.Sleep(2); return GameMgr.Instance.ContestInfo != null; }, 2500));
            EngineLoop.Step();
        }
        finally
        {
            // The listener is stopped in finally so the port is released even when the wait fails.
            listener.Stop();
        }
        // A completed server task shows its single connection was accepted and answered.
        Assert.True(server.IsCompleted);
        Assert.Equal(SocialScene.CONCURSO, GUIManager.Instance.CurrentGUIName);
        Assert.Equal("Contest on The arrival", SocialScene.Find<Text>("TextInfo").text);

        GUIManager.Instance.SetCurrentGUIName(SocialScene.MENU);
        var first = GameMgr.Instance.ContestInfo;
        // A second menu load gives a new contest object but keeps the menu screen, so the contest
        // screen only opens on the first.
        Menu(File(XML));
        Assert.NotSame(first, GameMgr.Instance.ContestInfo);
        Assert.Equal(SocialScene.MENU, GUIManager.Instance.CurrentGUIName);

        SocialScene.PlayMission(EnmDificultad.Facil);
        Assert.Equal(SocialScene.CONCURSO_FINAL, GUIManager.Instance.CurrentGUIName);
        Assert.True(GameObject.Find(SocialScene.FINAL).activeInHierarchy);
        Assert.Equal("You played the contest mission The arrival", GameObject.Find(SocialScene.CONCURSO_FINAL).GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void AFailedDownloadOrBadXmlLeavesNoContest()
    {
        SocialScene.StartGame(null, Missing());
        EngineLoop.Run(3);
        Assert.Null(GameMgr.Instance.ContestInfo);

        Menu(File(XML));
        Assert.NotNull(GameMgr.Instance.ContestInfo);
        // The truncated XML clears the contest loaded just before, so a bad download leaves none
        // at all.
        Menu(File("<ContestInfo><ConfigurationName>Mision1</Configuration"));
        Assert.Null(GameMgr.Instance.ContestInfo);
        Assert.Equal(SocialScene.MENU, GUIManager.Instance.CurrentGUIName);
    }
}
