/*
 * Queues pins for territories and releases them into an active set of at most three.
 * EncolarChincheta appends to a FIFO queue. Each Update call moves at most the head entry into the
 * active list, stamps it with the territory's reserved power points and raises ChinchetaLaunched.
 * DesactivarChincheta removes the territory's active entry, notifies the territory and raises
 * ChinchetaFinished, which frees a slot for a later Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Midabex.Model
{
    public struct ChinchetaInfo
    {
        public Territory Territory { get; internal set; }
        public Sprite Sprite { get; internal set; }
        public int PuntosAsignados { get; internal set; }
    }


    public class ChinchetaManager
    {
        const int MAX_CHINCHETAS_ACTIVAS = 3;
        public event Action<ChinchetaInfo> ChinchetaLaunched;
        public event Action<Territory> ChinchetaFinished;

        private LinkedList<ChinchetaInfo> _queue;
        private List<ChinchetaInfo> _chinchetasActivas;

        public ChinchetaManager()
        {
            _queue = new LinkedList<ChinchetaInfo>();
            _chinchetasActivas = new List<ChinchetaInfo>(MAX_CHINCHETAS_ACTIVAS);
        }

        public void Update(float tick)
        {
            // One launch per call: with five queued and none active, three Update calls fill the
            // slots and the other two wait for a DesactivarChincheta.
            if(_chinchetasActivas.Count < MAX_CHINCHETAS_ACTIVAS && _queue.Count > 0)
            {
                ChinchetaInfo info = _queue.First.Value;
                // Points are read at launch rather than when queued, and the cast truncates, so
                // 7.9 becomes 7. Because info is a struct copy, this assignment is what the active
                // list stores.
                info.PuntosAsignados = (int)info.Territory.PuntosDePoderReservados;
                _chinchetasActivas.Add(info);
                _queue.RemoveFirst();

                OnChinchetaLaunched(info);
            }
        }

        public void DesactivarChincheta(Territory territory)
        {
            int idx = _chinchetasActivas.FindIndex((info) => { return info.Territory==territory; });

            if(idx>=0)
            {
                _chinchetasActivas.RemoveAt(idx);
            }

            // Runs even when no active entry matched, so a territory that was only queued is still
            // notified and reported, and its queued entry stays in the queue.
            territory.ChinchetaTerminada();
            OnChinchetaFinished(territory);
        }

        public void EncolarChincheta(Territory territory, Sprite spriteChincheta)
        {
            _queue.AddLast(new ChinchetaInfo { Territory=territory, Sprite=spriteChincheta });
        }

        protected virtual void OnChinchetaLaunched(ChinchetaInfo info)
        {
            if (this.ChinchetaLaunched != null)
            {
                this.ChinchetaLaunched(info);
            }
        }
        /// <summary>
        /// Raises the chincheta finished event.
        /// </summary>
        protected virtual void OnChinchetaFinished(Territory territory)
        {
            if (this.ChinchetaFinished != null)
            {
                this.ChinchetaFinished(territory);
            }
        }
        public IEnumerable<ChinchetaInfo> GetActiveTacks()
        {
            // Returns the live list, so enumerating it across an Update or DesactivarChincheta
            // call sees it change mid-enumeration.
            return _chinchetasActivas;
        }

    }
}
