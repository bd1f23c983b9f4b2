/*
 * Tests the social buttons on the scenes SocialScene builds. Each test starts a fresh run, clicks
 * buttons by object name and checks the posts SoomlaProfile records, warnings in the log, button
 * states and the analytics hits SocialScene captures. Click invokes onClick directly and does not
 * check interactable.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Social;
using HashHelper = Midabex.Util.HashHelper;
using Soomla.Profile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void MenuButtonsLogInThenPostAStoryAStatusAScreenshotAndAnActionStory()
    {
        SocialScene.StartGame();
        Assert.True(SocialScene.Find<Button>("ButtonFacebook").interactable);

        Click("ButtonFacebook");
        Click("ButtonTwitter");
        Click("ButtonCaptura");
        Click("ButtonHistoria");
        // Three posts before the step; the screenshot post is recorded only after EngineLoop.Step.
        Assert.Equal(3, SoomlaProfile.Posts.Count);
        EngineLoop.Step();

        var posts = SoomlaProfile.Posts;
        Assert.Equal(new[] { Provider.FACEBOOK, Provider.TWITTER, Provider.TWITTER, Provider.FACEBOOK }, posts.Select(p => p.Provider));
        Assert.Equal(new[] { SocialActionType.UPDATE_STORY, SocialActionType.UPDATE_STATUS, SocialActionType.UPDATE_STORY, SocialActionType.UPLOAD_IMAGE },
            posts.Select(p => p.Type));
        Assert.All(posts, p => Assert.Equal("I rule the empire of Charles V", p.Message));
        // The Facebook story's details are its name, two empty fields, the store URL and an empty
        // field.
        Assert.Equal(new[] { "Charles, king and emperor", "", "", Constants.APP_STORE_URL, "" }, posts[0].Details);
        Assert.Equal(Constants.APP_WEBSITE, posts[2].Details[3]);
        // One analytics hit per post, in the same order as the posts.
        Assert.Equal(new[] { "event PublicadoFacebook/Facebook//0", "event PublicadoTwitter/Twitter//0", "event PublicadoTwitter/Twitter//0",
            "event PublicadoFacebook/Facebook//0" }, SocialScene.Analytics.Where(hit => hit.Contains("Publicado")));
    }

    [Fact]
    public void SocialButtonsAreEnabledOnlyWithInternet()
    {
        SocialScene.StartGame();
        Application.internetReachability = NetworkReachability.NotReachable;
        // Sixty loop runs give the enablers time to react to the changed reachability.
        EngineLoop.Run(60);
        Assert.False(SocialScene.Find<Button>("ButtonTwitter").interactable);
        Assert.False(SocialScene.Find<Button>("ButtonHistoria").interactable);

        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        EngineLoop.Run(60);
        Assert.True(SocialScene.Find<Button>("ButtonTwitter").interactable);
        Assert.True(SocialScene.Find<Button>("ButtonHistoria").interactable);
    }

    [Fact]
    public void AFailedLoginOrPostReachesItsHandlerAndPostsNothing()
    {
        SocialScene.StartGame();
        var warnings = new List<string>();
        // This log listener is added after StartGame, which manages only its own OnLogged
        // subscription.
        Debug.Logged += (type, text) => { if (type == LogType.Warning) warnings.Add(text); };
        SoomlaProfile.FailingProviders.Add(Provider.TWITTER);

        Click("ButtonTwitter");
        Click("ButtonHistoria");
        // Both Twitter buttons fail to log in, one warning each, and the status button stays
        // interactable.
        Assert.Equal(2, warnings.Count(w => w.StartsWith("Login into twitter failed")));
        Assert.True(SocialScene.Find<Button>("ButtonTwitter").interactable);

        Click("ButtonFacebook");
        // Facebook is already logged in when it starts failing, so the screenshot fails at
        // posting, not at login, and the earlier story remains the only post.
        SoomlaProfile.FailingProviders.Add(Provider.FACEBOOK);
        Click("ButtonCaptura");
        EngineLoop.Step();
        Assert.Single(warnings, w => w.StartsWith("Posting into facebook failed"));
        Assert.Single(SoomlaProfile.Posts);

        // The handlers of the failed requests are gone: a later login and post are credited to their own buttons only.
        SoomlaProfile.FailingProviders.Clear();
        // With no provider failing, the Twitter click posts once, and no further login warning
        // appears.
        Click("ButtonTwitter");
        Assert.Equal(2, SoomlaProfile.Posts.Count);
        Assert.Equal(2, warnings.Count(w => w.StartsWith("Login into")));
    }

    [Fact]
    public void ALoggedOutProviderLogsInAgainAndADestroyedProfileControllerHearsNoMore()
    {
        SocialScene.StartGame();
        Click("ButtonFacebook");
        SoomlaProfile.Logout(Provider.FACEBOOK);
        Assert.False(MidabexProfileController.Instance.IsLoggedInProvider(Provider.FACEBOOK));
        // After the logout the next click logs in again and posts, making two posts in all.
        Click("ButtonFacebook");
        Assert.Equal(2, SoomlaProfile.Posts.Count);

        Object.Destroy(MidabexProfileController.Instance);
        EngineLoop.Step();
        // After the old controller is destroyed, a new one is made; a single publish must yield
        // exactly one PublicadoTwitter hit, not one more from the destroyed controller.
        new GameObject("Profile").AddComponent<MidabexProfileController>();
        EngineLoop.Run(2);
        MidabexProfileController.Instance.ProfileLogIn(Provider.TWITTER);
        Assert.True(MidabexProfileController.Instance.PublishStatus(Provider.TWITTER, "Hola"));
        Assert.Single(SocialScene.Analytics, hit => hit.Contains("PublicadoTwitter"));
    }

    [Fact]
    public void EndOfMissionPostsTellStarsPointsMissionAndModeWithTheScoreHash()
    {
        SocialScene.StartGame();
        SocialScene.PlayMission(EnmDificultad.Normal);
        var fin = GameFinishController.Instance.FinPartidaDescription;

        Click("ButtonTwitterFinal");
        Click("ButtonFacebookFinal");
        EngineLoop.Step();

        // The hash is rebuilt from the mission name, mode, points and finish time with the message
        // salt, and must match the tweet's last line.
        string hash = HashHelper.HashObjectToBase64(new ScoreHash
            { CampaignName = "Mision1", Dificultad = EnmDificultad.Normal, Score = fin.Puntos, DateTime = fin.FinishTime }, HashHelper.MessageSalt);
        var story = SoomlaProfile.Posts.Single(p => p.Provider == Provider.FACEBOOK);
        // EnmDificultad.Normal appears in the text as Emperor mode.
        Assert.Equal(fin.Estrellas + " stars and " + fin.Puntos + " points in The arrival, Emperor mode", story.Message);
        Assert.Equal("The arrival: " + fin.Estrellas + " stars", story.Details[0]);
        Assert.Equal(Constants.APP_WEBSITE, story.Details[3]);
        var tweet = SoomlaProfile.Posts.Single(p => p.Provider == Provider.TWITTER);
        // The tweet is the story's message, a newline, then the hash.
        Assert.Equal(story.Message + "\n" + hash, tweet.Message);
        Assert.Equal(28, hash.Length);
    }
}
