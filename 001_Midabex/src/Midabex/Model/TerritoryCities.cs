/*
 * Static table of city names per territory, used to pick a random city for a territory. GetCities
 * scans info in order and returns the stored list of the first entry whose territory matches, or
 * null. GetRandomCity turns a missing or empty list into an empty string and otherwise picks one
 * city with equal chance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Midabex.Model
{
    public static class TerritoryCities
    {

        /// <summary>
        /// Pairs a territory with its cities. The list is a reference, so copies of the struct
        /// share the same list.
        /// </summary>
        public struct CiudadesTerritorio
        {
            public SimulationModel.TerritoryNames territory;
            public List<string> cities;
        }

        /// <summary>
        /// Holds 16 entries, one for each territory listed. The field is public and mutable, so
        /// added entries change lookups, and the first match wins.
        /// </summary>
        public static List<CiudadesTerritorio> info = new List<CiudadesTerritorio>()
        {
            new CiudadesTerritorio()
            {
                // A city name may appear in more than one list, such as Buda under Hungria and
                // ImperioOtomano; nothing checks names for uniqueness across territories.
                territory = SimulationModel.TerritoryNames.Aragon,
                cities = new List<string>() {"Zaragoza", "Barcelona", "Valencia", "Palma de Mallorca", "Castellón", "Sagunto", "Orihuela",  "Xátiva"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Argelia,
                cities = new List<string>() {"Bugía", "Argel", "Orán"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Austria,
                cities = new List<string>() {"Viena", "Linz", "Graz", "Innsbruck", "Krems", "Villach"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Castilla,
                cities = new List<string>() {"Valladolid", "Burgos", "Toledo", "Sevilla", "Santiago de Compostela", "Ávila", "Granada", "Segovia", "Zamora", "Salamanca", "León", "La Coruña", "Madrid"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.EstadosPontificios,
                cities = new List<string>() {"Roma", "Ancona", "Viterbo", "Orvieto", "Spoleto", "Perugia"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Francia,
                cities = new List<string>() {"París", "Lyon", "El Havre", "Burdeos", "Toulouse", "Marsella", "Ruan"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Hungria,
                cities = new List<string>() {"Buda", "Presburgo", "Mohács", "Debrecen", "Pécs", "Szigetvár"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.ImperioAleman,
                cities = new List<string>() {"Augsburgo", "Mühlberg", "Esmalcalda", "Wittenberg", "Magdeburgo", "Núremberg", "Maguncia", "Ratisbona", "Hamburgo"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.ImperioOtomano,
                cities = new List<string>() {"Buda", "Belgrado", "Bagdad", "Constantinopla", "Atenas", "El Cairo", "Adén"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Inglaterra,
                cities = new List<string>() {"Londres", "Bristol", "Canterbury", "Leeds", "Gloucester", "Lancaster", "Newcastle"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Milan,
                cities = new List<string>() {"Pavía", "Lodi", "Milán", "Piacenza", "Parma", "Tortona"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Napoles,
                cities = new List<string>() {"Nápoles", "Palermo", "Tarento", "Reggio", "Brindisi", "Pontecorvo", "Bari", "Cáller"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.PaisesBajos,
                cities = new List<string>() {"Malinas", "Amberes", "Brujas ", "Gante", "Utrecht", "Roterdam", "Luxemburgo", "Bruselas", "Amsterdam", "Cambrai"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Polonia,
                cities = new List<string>() {"Gdansk", "Cracovia", "Gniezno", "Lublin"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Portugal,
                cities = new List<string>() {"Lisboa", "Oporto", "Évora", "Braganza", "Leiria", "Elvas"},
            },
            new CiudadesTerritorio()
            {
                territory = SimulationModel.TerritoryNames.Tunez,
                cities = new List<string>() {"Túnez", "La Goleta", "Bizerta"},
            }

        };

        public static string GetRandomCity(SimulationModel.TerritoryNames territory)
        {
            List<string> territoryCities = GetCities(territory);

            // Covers a territory with no entry as well as an entry with an empty list.
            if (territoryCities == null || territoryCities.Count == 0)
            {
                return string.Empty;
            }

            // The int overload of UnityEngine.Random.Range excludes the upper bound, so 3 cities
            // give an index of 0, 1 or 2.
            return territoryCities[Random.Range(0, territoryCities.Count)];
        }


        public static List<string> GetCities(SimulationModel.TerritoryNames territory)
        {
            foreach (CiudadesTerritorio entry in info)
            {
                if (territory == entry.territory)
                {
                    // Returns the table's own list, not a copy, so a caller that changes it
                    // changes the table.
                    return entry.cities;
                }
            }
            // Null means no entry for this territory; GetRandomCity turns that into an empty
            // string.
            return null;
        }
    }
}
