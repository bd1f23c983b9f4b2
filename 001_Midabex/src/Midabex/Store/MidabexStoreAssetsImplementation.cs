using Soomla.Store;
using UnityEngine;
using System.Collections.Generic;

namespace Midabex.Store
{
    public class MidabexStoreAssetsImplementation : IStoreAssets
    {
        public static readonly string ITEM_ID_PREFIX = "com.garverixgames.carlosv";
        public static readonly string DAILY_GIFT_ID_PREFIX = ITEM_ID_PREFIX + ".dg";

        public int GetVersion()
        {
            return GameMgr.Instance.GameConfiguration.Personajes.Version;
        }


        public VirtualCurrency[] GetCurrencies()
        {
            //no se usa de momento
            return new VirtualCurrency[0];
        }

        public VirtualGood[] GetGoods()
        {
            //Recorro la configuración creando los bienes virtuales

            List<VirtualGood> list = new List<VirtualGood>();

            //Para controlar que solo haya un personaje caja por cada periodo en el que aparecen
            bool[] dailyGiftCharacterPerGiftType = new bool[19];

            foreach (Midabex.Configuration.PersonajeConfiguration c in GameMgr.Instance.GameConfiguration.Personajes)
            {
                switch (c.Tipo)
                {
                    case (Midabex.Configuration.PersonajeConfiguration.TipoPersonaje.Normal):
                        //Personaje normal el MarketId es el id del personaje
                        list.Add(newCharacterVirtualGood(
                            c.MarketId, //string id, 
                            (string) c.Nombre, //string name, 
                            (string) c.Descripción, //string description, 
                            c.Precio));
                        break;
                    case Midabex.Configuration.PersonajeConfiguration.TipoPersonaje.Episodio:
                        list.Add(newCharacterVirtualGood(c.MarketId, (string) c.Nombre, (string) c.Descripción, c.Precio));

                        //sólo tiene los dailygifts si es un personaje episodio y no se ha creado ya
                        if (dailyGiftCharacterPerGiftType[(int) c.DisponibleDespuesDe])
                        {
                            Debug.LogError("Hay más de un personaje como daily gift para " + c.DisponibleDespuesDe + "!! Se darán todos...");
                        }
                        else
                        {
                            dailyGiftCharacterPerGiftType[(int) c.DisponibleDespuesDe] = true;
                            for (int i = 1; i <= 7; i++)
                            {
                                list.Add(newDailyGiftVirtualGood(c.DisponibleDespuesDe, i));
                            }
                        }

                        break;
                    case Midabex.Configuration.PersonajeConfiguration.TipoPersonaje.RegaloPrimeraMision:
                    case Midabex.Configuration.PersonajeConfiguration.TipoPersonaje.RegaloEpoca:
                        list.Add(newCharacterVirtualGood(c.MarketId, (string) c.Nombre, (string) c.Descripción));
                        break;
                }
            }

            return list.ToArray();
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            //no se usa de momento
            return new VirtualCurrencyPack[0];
        }

        public VirtualCategory[] GetCategories()
        {
            //por se soporta en la store, pero de momento no
            return new VirtualCategory[0];
        }



        //------------------ HELPERS parecidos a los del VirtualGoodsLibrary -------------
        public static string getDailyGiftVGName(GameMilestone milestone, int day)
        {
            return DAILY_GIFT_ID_PREFIX + "." + milestone + "." + day;
        }

        public static bool dailyGiftVGName2Milestone(string vgName, out GameMilestone milestone, out int day)
        {
            milestone = GameMilestone.FIRST_RELEASE;
            day = 0;

            if (!vgName.StartsWith(DAILY_GIFT_ID_PREFIX + "."))
                return false;

            string end = vgName.Substring(DAILY_GIFT_ID_PREFIX.Length + 1);
            string[] parts = end.Split('.');

            if (parts.Length != 2)
                return false;

            try
            {
                milestone = (GameMilestone) System.Enum.Parse(typeof (GameMilestone), parts[0]);
                day = int.Parse(parts[1]);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        //------------------------------------------------------------------------

        protected static VirtualGood newCharacterVirtualGood(string id, string name, string description, float price)
        {
            string vgItemId = ITEM_ID_PREFIX + '.' + id;
            return new LifetimeVG(
                name, //name
                description, //description
                vgItemId, //id del itemID... si es "" está mal, si va a ser gratis poner "free". transparente para el usuario
                new PurchaseWithMarket(vgItemId, price)
                );
        }

        protected static VirtualGood newCharacterVirtualGood(string id, string name, string description)
        {
            string vgItemId = ITEM_ID_PREFIX + '.' + id;
            return new LifetimeVG(
                name, //name
                description, //description
                vgItemId, //id del itemID... si es "" está mal, si va a ser gratis poner "free". transparente para el usuario
                new PurchaseWithVirtualItem(string.Empty, 0)
                );
        }

        protected static VirtualGood newDailyGiftVirtualGood(GameMilestone milestone, int day)
        {
            string vgItemId = getDailyGiftVGName(milestone, day);

            return new LifetimeVG(
                vgItemId, //name
                "Jugado el día " + day + " en la semana previa al milestone " + milestone, //description
                vgItemId, //VG ID = VG name
                new PurchaseWithVirtualItem(string.Empty, 0) //Soomla.PurchaseType con PurchaseWithVirtualItem si es gratis o "PurchaseWithMarket(vgItemId, 0.99)" si es de pago
                );
        }
    }
}
