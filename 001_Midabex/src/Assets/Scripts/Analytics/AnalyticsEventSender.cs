/*
 * Sends one analytics event, chosen in the inspector, through MidabexAnalyticsController.Instance
 * when Send is called. Each case reads only the fields its event needs, so the other fields can
 * stay unset. Policy events first look up the policy in the running simulation's policy trees. If
 * the lookup fails they log a warning and send nothing. Any Tipo not matched by the switch sends
 * nothing.
 */
using Midabex.Configuration;
using static Midabex.Model.Policies;
using UnityEngine;

namespace Assets.Scripts.Analytics
{
    public class AnalyticsEventSender : MonoBehaviour
    {
        /// <summary>
        /// Id is read only for PersonajeUsado, Dificultad and MissionName for the mission events,
        /// Score and Stars only for MisionFinalizada, and PolicyTree with PolicyConfiguration only
        /// for the policy events.
        /// </summary>
        public MidabexAnalyticsController.EnmAnalyticsType Tipo;
        public string Id;
        public EnmDificultad Dificultad;
        public string MissionName;
        public int Score;
        public int Stars;
        public EnmPolicyTree PolicyTree;
		public PolicyConfiguration PolicyConfiguration;

        public void Send()
        {
			var controller = MidabexAnalyticsController.Instance;
			switch (Tipo)
			{
				case MidabexAnalyticsController.EnmAnalyticsType.ModoRey:
					controller.SendKingMode();
					break;
				case MidabexAnalyticsController.EnmAnalyticsType.ModoEmperador:
					controller.SendEmperorMode();
					break;
				case MidabexAnalyticsController.EnmAnalyticsType.PublicadoFacebook:
					controller.SendFacebookPublication();
					break;
				case MidabexAnalyticsController.EnmAnalyticsType.PublicadoTwitter:
					controller.SendTwitterPublication();
					break;
				case MidabexAnalyticsController.EnmAnalyticsType.PersonajeUsado:
					controller.SendCharacterUsed(Id);
					break;
				case MidabexAnalyticsController.EnmAnalyticsType.MisionEmpezada:
					controller.SendMissionStarted(Dificultad, MissionName);
					break;
                case MidabexAnalyticsController.EnmAnalyticsType.MisionFinalizada:
                    controller.SendMissionEnded(Dificultad, MissionName, Score, Stars);
                    break;
				case MidabexAnalyticsController.EnmAnalyticsType.PolicyBought:
			    // Both policy events share the lookup below and split on Tipo only when sending.
			    case MidabexAnalyticsController.EnmAnalyticsType.PolicyRevoked:
			        // The enum's integer value indexes Roots, so the enum order must match the
			        // order of the trees in Roots.
			        var tree = GameMgr.Instance.GameModel.Simulation.Policies.Roots[(int) PolicyTree];
                    // The key joins the tree enum name, the subtree enum name and the numeric Id
                    // with underscores, e.g. "<tree>_<subtree>_7" for Id 7.
                    var policyId = PolicyTree + "_" + PolicyConfiguration.Subtree + "_"+ PolicyConfiguration.Id;
                    var policy = tree.FindPolicy(policyId);
                    if (policy == null)
                    {
                        GameMgr.Warning("Intentando enviar un evento de compra de política para una política que no existe en el árbol: Tree = " + PolicyTree + ", Policy = " + PolicyConfiguration.NombreMostrado);
                    }
                    else
                    {
                        if (Tipo == MidabexAnalyticsController.EnmAnalyticsType.PolicyBought)
                        {
                            controller.SendPolicyBought(policy);
                        }
                        else
                        {
                            controller.SendPolicyRevoked(policy);
                        }
                    }
			        break;
			}
        }
    }
}
