/*
 * Drives the Cultura policy tree through a started mission. Approving its root unlocks the next
 * policy and raises a global attribute, and revoking that policy undoes it. The analytics sender's
 * log lines are captured to check which events get reported. A second test makes a won challenge
 * grant the tree's policy, which only appears once the challenge's final screen is closed.
 * StartMission, RunUntil, Click and Current come from MissionTests.
 */
using System.Collections.Generic;
using Assets.Scripts.Analytics;
using Midabex.Configuration;
using Midabex.Happenings;
using Midabex.Model;
using UnityEngine;
using Xunit;
using static MissionTests;
using Estado = Midabex.Model.Policies.EnmPolicyStates;

public class PolicyTests
{
    // The policy screen's analytics button for one policy of the Cultura tree.
    static void Send(MidabexAnalyticsController.EnmAnalyticsType tipo, string politica)
    {
        var sender = new GameObject("Analytics").AddComponent<AnalyticsEventSender>();
        sender.Tipo = tipo;
        sender.PolicyTree = Policies.EnmPolicyTree.Cultura;
        // The reported policy comes from this loaded asset: as the expected hits show,
        // Politicas/Cultura1 is reported as Cultura_Noroeste_1.
        sender.PolicyConfiguration = Resources.Load<PolicyConfiguration>(politica);
        sender.Send();
    }

    [Fact]
    public void PoliciesAreApprovedAndRevokedAlongTheirTreeAndReportedToAnalytics()
    {
        // A revocation cost of 2 is what a bought policy's Cost turns into, as the check after the
        // first approval shows (5 → 2).
        var sim = StartMission(m => m.CosteRevocacion = 2);
        var hits = new List<string>();
        // Keeps only analytics lines, cut from "event" on, so whatever precedes it doesn't matter.
        // It is unsubscribed before the final check so that later logs can't add entries.
        System.Action<LogType, string> analytics = (t, m) => { if (m.Contains(": event Policy")) hits.Add(m.Substring(m.IndexOf("event"))); };
        Debug.Logged += analytics;
        var escuelas = sim.Policies.Roots[(int)Policies.EnmPolicyTree.Cultura];
        var universidades = escuelas.FindPolicy("Cultura_Noroeste_1");
        // At the start only the root is open, and its child stays locked until the root is
        // approved.
        Assert.Equal(new[] { Estado.Disponible, Estado.Inaccesible }, new[] { escuelas.GetState(), universidades.GetState() });
        Assert.Equal(new[] { 5, 10 }, new[] { escuelas.Cost, universidades.Cost });

        escuelas.Approve();
        Assert.Equal(1.5f, sim.GetGlobalAttributeValue("Catolicos"));
        Assert.Equal(new[] { Estado.Derogable, Estado.Disponible }, new[] { escuelas.GetState(), universidades.GetState() });
        Assert.Equal(2, escuelas.Cost);
        universidades.Approve();
        Send(MidabexAnalyticsController.EnmAnalyticsType.PolicyBought, "Politicas/Cultura1");
        // The parent turns Fijo while its child is bought, and it goes back to Derogable once the
        // child is revoked.
        Assert.Equal(new[] { Estado.Fijo, Estado.Derogable }, new[] { escuelas.GetState(), universidades.GetState() });
        Assert.Equal(1.5f, sim.GetGlobalAttributeValue("Nobleza"));

        universidades.Revoke();
        // Revoking an already revoked policy leaves Nobleza at 1 and the parent Derogable, just as
        // a single revoke does.
        universidades.Revoke();
        Send(MidabexAnalyticsController.EnmAnalyticsType.PolicyRevoked, "Politicas/Cultura1");
        Assert.Equal(1f, sim.GetGlobalAttributeValue("Nobleza"));
        Assert.Equal(Estado.Derogable, escuelas.GetState());
        Debug.Logged -= analytics;
        // Exactly two events, one per Send: neither Approve nor Revoke logs an analytics line of
        // its own.
        Assert.Equal(new[] { "event PolicyBought/Cultura_Noroeste_1//0", "event PolicyRevoked/Cultura_Noroeste_1//0" }, hits);
    }

    [Fact]
    public void AWonChallengeGrantsAPolicyOfItsTree()
    {
        var sim = StartMission(m =>
        {
            var reto = Resources.Load<GameHappeningDescription>("Sucesos/RetoCultura");
            // Replaces the challenge's success results with a single one that adds a Cultura
            // policy.
            reto.SuccessList.list = new List<GameHappeningResult> { new GameHappeningResult { Tipo = GameHappeningResult.GameHappeningResultType.AddPolitic, Politica = Policies.EnmPolicyTree.Cultura } };
        });
        var escuelas = sim.Policies.Roots[(int)Policies.EnmPolicyTree.Cultura];
        Assert.True(RunUntil(() => Current(GameScene.InfoReto)));
        Click("CanvasInfoReto/ButtonSumar");
        // Winning alone doesn't buy it: the grant lands only when the final screen is closed. It
        // buys the tree's root, raising Catolicos to 1.5 just as a direct approval does.
        Assert.False(escuelas.Bought);
        Click("CanvasFinalReto/ButtonCerrar");
        Assert.True(escuelas.Bought);
        Assert.Equal(1.5f, sim.GetGlobalAttributeValue("Catolicos"));
    }
}
