/*
 * Turns downloaded contest XML into a ContestInfo and stores it on GameMgr. It then searches the
 * periods from P4 down for a mission whose asset name matches ConfigurationName, and formats both
 * messages with that mission's name as {0}. Any exception leaves ContestInfo null; a failed
 * download leaves it untouched.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class ContestInfoUpdater : MonoBehaviour {
    public void OnContestInfoDownloaded(bool success, string data) {
        if(!success) {
            return;
        }
        UpdateContestData(data);
    }

    public void UpdateContestData(string data) {
        try {
            object xmlObj = null;
            using(TextReader reader = new StringReader(data))
            using(var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { ProhibitDtd = true, XmlResolver = null })) {
                var serializer = new XmlSerializer(typeof(ContestInfo));
                xmlObj = serializer.Deserialize(xmlReader);
            }
            var contestInfo = xmlObj as ContestInfo;
            if(contestInfo != null) {
                var configName = contestInfo.ConfigurationName;
                var config = GameMgr.Instance.GameConfiguration;
                // Counting down from P4 means the latest period holding a matching mission is
                // used.
                for(var id = Midabex.Configuration.Periodo.EnumPeriodId.P4; id >= 0; --id) {
                    var periodo = config.Periodos[(int)id];
                    var mision = periodo.Misiones.List.Find(mission => mission.name == configName);
                    if(mision != null) {
                        contestInfo.MenuMessage = string.Format(contestInfo.MenuMessage, mision.Nombre.toString());
                        contestInfo.GameMessage = string.Format(contestInfo.GameMessage, mision.Nombre.toString());
                        break;
                    }
                }
            }
            GameMgr.Instance.ContestInfo = contestInfo;
        } catch {
            GameMgr.Instance.ContestInfo = null;
        }
    }
}
