/*
 * Checks the analytics events the game sends, read back as strings collected in
 * SocialScene.Analytics. One test plays a mission and expects its start, its used character and
 * its end, in that order after the session start. The other sets up an AnalyticsEventSender per
 * event type as a button would have it and sends it. In the expected strings, a finished mission
 * named Mision2 on Normal with 2 stars and 4000 points reads "event
 * MisionFinalizada/Mision2/Normal.2/4000".
 */
using System;
using Assets.Scripts.Analytics;
using Midabex.Configuration;
using UnityEngine;
using Xunit;
using static Assets.Scripts.Analytics.MidabexAnalyticsController;
using static Midabex.Model.Policies;

public class AnalyticsTests
{
    // A button's sender as the inspector sets it up, clicked.
    static void Send(EnmAnalyticsType tipo, Action<AnalyticsEventSender> campos = null)
    {
        // Each call makes a new object with its own sender, so no field set by one call carries
        // over to the next.
        var sender = new GameObject("Sender").AddComponent<AnalyticsEventSender>();
        sender.Tipo = tipo;
        campos?.Invoke(sender);
        sender.Send();
    }

    [Fact]
    public void AMissionSendsItsStartItsCharactersAndItsEnd()
    {
        SocialScene.StartGame();
        var personajes = GameMgr.Instance.GameConfiguration.Personajes;
        // Marking the first character used makes a PersonajeUsado event follow the mission start,
        // carrying that character's market id.
        personajes.SetUsado(personajes.Personajes[0]);
        SocialScene.PlayMission(EnmDificultad.Facil);

        var fin = GameFinishController.Instance.FinPartidaDescription;
        Assert.Equal(new[] { "session start", "event MisionEmpezada/Mision1/Facil/0", "event PersonajeUsado/" + personajes.Personajes[0].MarketId + "//0",
            "event MisionFinalizada/Mision1/Facil." + fin.Estrellas + "/" + fin.Puntos }, SocialScene.Analytics);
    }

    [Fact]
    public void InspectorSendersSendEachEventTypeAndAPolicyOnlyWhenItIsInTheTree()
    {
        SocialScene.StartGame();
        SocialScene.StartMission(EnmDificultad.Normal);
        // Start-up and mission-start events are cleared so that only the senders below are
        // counted.
        SocialScene.Analytics.Clear();
        var cultura = Resources.Load<PolicyConfiguration>("Politicas/Cultura0");

        // Neither sender sets a difficulty, yet the expected strings name Facil for one and Normal
        // for the other.
        Send(EnmAnalyticsType.ModoRey);
        Send(EnmAnalyticsType.ModoEmperador);
        Send(EnmAnalyticsType.PublicadoFacebook);
        Send(EnmAnalyticsType.PublicadoTwitter);
        Send(EnmAnalyticsType.PersonajeUsado, s => s.Id = "cortes");
        Send(EnmAnalyticsType.MisionEmpezada, s => { s.Dificultad = EnmDificultad.Normal; s.MissionName = "Mision2"; });
        Send(EnmAnalyticsType.MisionFinalizada, s => { s.Dificultad = EnmDificultad.Normal; s.MissionName = "Mision2"; s.Score = 4000; s.Stars = 2; });
        Send(EnmAnalyticsType.PolicyBought, s => { s.PolicyTree = EnmPolicyTree.Cultura; s.PolicyConfiguration = cultura; });
        Send(EnmAnalyticsType.PolicyRevoked, s => { s.PolicyTree = EnmPolicyTree.Cultura; s.PolicyConfiguration = cultura; });
        // This sender pairs the Gobierno tree with a Cultura policy, and the expected list has no
        // entry for it: ten sends give nine events.
        Send(EnmAnalyticsType.PolicyBought, s => { s.PolicyTree = EnmPolicyTree.Gobierno; s.PolicyConfiguration = Resources.Load<PolicyConfiguration>("Politicas/Cultura1"); });

        Assert.Equal(new[] { "event ModoRey/Facil//0", "event ModoEmperador/Normal//0", "event PublicadoFacebook/Facebook//0",
            "event PublicadoTwitter/Twitter//0", "event PersonajeUsado/cortes//0", "event MisionEmpezada/Mision2/Normal/0",
            "event MisionFinalizada/Mision2/Normal.2/4000", "event PolicyBought/Cultura_Ninguno_0//0", "event PolicyRevoked/Cultura_Ninguno_0//0" },
            SocialScene.Analytics);
    }
}
