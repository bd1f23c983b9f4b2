/*
 * Start hooks the Soomla store events, fills each character's PrecioReal with a fallback price and
 * then initializes the store. Every change to the inventory (purchase, restore, gift, daily mark
 * or removal) goes through StoreInventory, and ActualizarPersonajes then recomputes each
 * character's Estado from the item balances. Daily gifts are virtual goods, one per milestone and
 * day, and a full week of them gifts that milestone's character. Instance is set by the first
 * Awake only, and every handler reads the characters through GameMgr.Instance.
 */
using System;
using System.Collections.Generic;
using Midabex.Configuration;
using Soomla.Store;
using UnityEngine;

namespace Midabex.Store
{
    /// <summary>
    /// Tienda de personajes sobre Soomla (bienes de MidabexStoreAssetsImplementation).
    /// El inventario de Soomla guarda lo comprado, lo regalado y las marcas de los daily gifts;
    /// tras cada cambio se vuelca en el Estado y el PrecioReal de cada PersonajeConfiguration.
    /// </summary>
    public class MidabexStoreController : MonoBehaviour
    {
        /// <summary>
        /// Day marks per milestone, counted from 1 to 7 inclusive; a count equal to this means the
        /// week is complete.
        /// </summary>
        private const int DIAS_DAILY_GIFT = 7;

        public static MidabexStoreController Instance { get; private set; }

        /// <summary>
        /// Turns true only after the states have been recomputed from the inventory, so a reader
        /// that waits for it sees current states.
        /// </summary>
        public bool InitializationEnded { get; private set; }

        public event Action<PersonajeConfiguration> OnCharacterPurchased;
        public event Action<PersonajeConfiguration> OnCharacterPurchaseCancelled;
        public event Action<bool> OnSyncItemsWithStoreFinished;

        private PersonajeList Personajes
        {
            // Read through GameMgr on every access, so GameMgr and its configuration must exist
            // whenever a store handler runs.
            get { return GameMgr.Instance.GameConfiguration.Personajes; }
        }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        // Las claves de Soomla las pone GameMgr en su Awake
        private void Start()
        {
            // The handlers are attached before SoomlaStore.Initialize below, so the initialization
            // event reaches OnSoomlaStoreInitialized.
            StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
            StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
            StoreEvents.OnItemPurchased += OnItemPurchased;
            StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
            StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;

            foreach (PersonajeConfiguration personaje in Personajes)
            {
                // Fallback text with two decimals in the current culture, e.g. Precio 1.5 gives
                // "1.50 €" or "1,50 €"; OnMarketItemsRefreshFinished overwrites it for the
                // products the market returns.
                personaje.PrecioReal = string.Format("{0:0.00} €", personaje.Precio);
            }

            SoomlaStore.Initialize(new MidabexStoreAssetsImplementation());
        }

        private void OnSoomlaStoreInitialized()
        {
            ActualizarPersonajes();
            InitializationEnded = true;
        }

        private void OnMarketItemsRefreshFinished(List<MarketItem> items)
        {
            foreach (MarketItem item in items)
            {
                // The product id is matched against each character's fully qualified market id;
                // products with no character are ignored.
                PersonajeConfiguration personaje = Personajes.getByFQMarketId(item.ProductId);
                if (personaje != null)
                {
                    personaje.PrecioReal = item.MarketPriceAndCurrency;
                }
            }
        }

        private void OnItemPurchased(PurchasableVirtualItem item, string payload)
        {
            // States are refreshed before the event is raised, so listeners already see the
            // character as Comprado or Regalado.
            ActualizarPersonajes();
            PersonajeConfiguration personaje = Personajes.getByFQMarketId(item.ItemId);
            if (personaje != null && OnCharacterPurchased != null)
            {
                OnCharacterPurchased(personaje);
            }
        }

        private void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            // A cancellation changes no balance, so the states are not recomputed here.
            PersonajeConfiguration personaje = Personajes.getByFQMarketId(item.ItemId);
            if (personaje != null && OnCharacterPurchaseCancelled != null)
            {
                OnCharacterPurchaseCancelled(personaje);
            }
        }

        private void OnRestoreTransactionsFinished(bool success)
        {
            // Restoring may add balances, so the states are refreshed before the outcome is
            // reported.
            ActualizarPersonajes();
            if (OnSyncItemsWithStoreFinished != null)
            {
                OnSyncItemsWithStoreFinished(success);
            }
        }

        public void ConnectToMarketAsync()
        {
            SoomlaStore.StartIabServiceInBg();
        }

        public void DisconnectFromMarketAsync()
        {
            SoomlaStore.StopIabServiceInBg();
        }

        // El resultado llega por OnCharacterPurchased u OnCharacterPurchaseCancelled
        public void buyCharacter(PersonajeConfiguration personaje)
        {
            StoreInventory.BuyItem(personaje.GetFQMarketId());
        }

        public bool somethingHasBeenBought()
        {
            // Only Comprado counts; gifted characters (Regalado) do not.
            return Personajes.Personajes.Exists(p => p.Estado == PersonajeConfiguration.EstadoPersonaje.Comprado);
        }

        /// <summary>
        /// Pide al market las compras hechas. Devuelve false si ya se tienen todos los personajes de pago.
        /// </summary>
        public bool syncItemsWithStore()
        {
            // A paid character has a market id and is not a gift. If each one already has a
            // balance above 0, the market is not asked and the result is false.
            if (!Personajes.Personajes.Exists(p => p.HasMarketId() && !p.IsGift() && Balance(p.GetFQMarketId()) == 0))
            {
                return false;
            }
            // The outcome comes later through OnRestoreTransactionsFinished, which raises
            // OnSyncItemsWithStoreFinished.
            SoomlaStore.RestoreTransactions();
            return true;
        }

        // Sólo para depuración: quita todos los personajes y los daily gifts
        public void reset()
        {
            foreach (PersonajeConfiguration personaje in Personajes)
            {
                if (personaje.HasMarketId())
                {
                    // Takes the whole balance, whether bought or gifted; characters without a
                    // market id are left alone.
                    Quitar(personaje.GetFQMarketId());
                }
            }
            // revokeDailyGifts ends by recomputing the states, so no separate refresh is needed
            // here.
            revokeDailyGifts();
        }

        public bool giftFirstMissionCharacter()
        {
            // False when there is no first-mission gift or it is already owned.
            return Regalar(Personajes.getFirstMissionGift());
        }

        public bool giftPeriodCharacter(Periodo.EnumPeriodId periodId)
        {
            return Regalar(Personajes.getByPeriodGift(periodId));
        }

        public bool getDailyGiftProgress(GameMilestone milestone, int day)
        {
            return Balance(MidabexStoreAssetsImplementation.getDailyGiftVGName(milestone, day)) > 0;
        }

        public int getDailyGiftProgressCount(GameMilestone milestone)
        {
            int count = 0;
            // E.g. marks on days 1, 2 and 5 give a count of 3.
            for (int day = 1; day <= DIAS_DAILY_GIFT; day++)
            {
                if (getDailyGiftProgress(milestone, day))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Marca el día jugado de la semana previa al milestone; la semana completa regala su personaje.
        /// </summary>
        public void markDailyGift(GameMilestone milestone, int day)
        {
            // A day already marked gets nothing more, so its balance stays at 1.
            if (!getDailyGiftProgress(milestone, day))
            {
                StoreInventory.GiveItem(MidabexStoreAssetsImplementation.getDailyGiftVGName(milestone, day), 1);
            }
            // Checked on every call; Regalar refuses an owned character, so a complete week gifts
            // it only once.
            if (getDailyGiftProgressCount(milestone) == DIAS_DAILY_GIFT)
            {
                Regalar(Personajes.getByMilestone(milestone));
            }
        }

        /// <summary>
        /// Quita las marcas de daily gift y los personajes de episodio que vinieron de ellas (semana completa o episodio aún no emitido).
        /// </summary>
        public void revokeDailyGifts()
        {
            foreach (PersonajeConfiguration personaje in Personajes)
            {
                if (personaje.Tipo != PersonajeConfiguration.TipoPersonaje.Episodio)
                {
                    continue;
                }
                // Must be read before the loop below removes the marks, because the count drops to
                // 0 after it.
                bool regalado = getDailyGiftProgressCount(personaje.DisponibleDespuesDe) == DIAS_DAILY_GIFT;
                for (int day = 1; day <= DIAS_DAILY_GIFT; day++)
                {
                    Quitar(MidabexStoreAssetsImplementation.getDailyGiftVGName(personaje.DisponibleDespuesDe, day));
                }
                // E.g. milestone reached with an incomplete week: the character is kept. A
                // complete week, or a milestone not yet reached, removes it.
                if (regalado || GameMgr.Instance.Milestone < personaje.DisponibleDespuesDe)
                {
                    Quitar(personaje.GetFQMarketId());
                }
            }
            // One refresh after all removals; characters whose balance fell to 0 go back to
            // SinComprar.
            ActualizarPersonajes();
        }

        private bool Regalar(PersonajeConfiguration personaje)
        {
            // Null means the configuration has no such character; a balance above 0 means it is
            // already owned, so nothing is given.
            if (personaje == null || Balance(personaje.GetFQMarketId()) > 0)
            {
                return false;
            }
            StoreInventory.GiveItem(personaje.GetFQMarketId(), 1);
            ActualizarPersonajes();
            return true;
        }

        private void Quitar(string itemId)
        {
            // A balance of 0 or less takes nothing.
            int balance = Balance(itemId);
            if (balance > 0)
            {
                StoreInventory.TakeItem(itemId, balance);
            }
        }

        private static int Balance(string itemId)
        {
            return StoreInventory.GetItemBalance(itemId);
        }

        // Un personaje en el inventario está Regalado si es de regalo o si se completó la semana de su episodio.
        // Los personajes sin MarketId no están en la tienda y conservan su Estado.
        private void ActualizarPersonajes()
        {
            foreach (PersonajeConfiguration personaje in Personajes)
            {
                if (!personaje.HasMarketId())
                {
                    continue;
                }
                if (Balance(personaje.GetFQMarketId()) > 0)
                {
                    // An owned character is gifted when it is a gift or when the week of its
                    // episode milestone is complete; otherwise it was bought.
                    bool regalado = personaje.IsGift()
                        || (personaje.Tipo == PersonajeConfiguration.TipoPersonaje.Episodio
                            && getDailyGiftProgressCount(personaje.DisponibleDespuesDe) == DIAS_DAILY_GIFT);
                    personaje.Estado = regalado
                        ? PersonajeConfiguration.EstadoPersonaje.Regalado
                        : PersonajeConfiguration.EstadoPersonaje.Comprado;
                }
                else if (personaje.Estado == PersonajeConfiguration.EstadoPersonaje.Comprado
                         || personaje.Estado == PersonajeConfiguration.EstadoPersonaje.Regalado)
                {
                    // Only a character that was owned is reset; other states set elsewhere are
                    // kept.
                    personaje.Estado = PersonajeConfiguration.EstadoPersonaje.SinComprar;
                    Personajes.SetSinUsar(personaje);
                }
            }
        }
    }
}
