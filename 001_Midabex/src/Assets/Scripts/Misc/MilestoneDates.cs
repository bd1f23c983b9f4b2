/*
 * Holds a calendar date as separate day, month and year ints that can be edited in serialized
 * form, and checks or converts them by building a DateTime; MilestoneDates keeps a list of such
 * dates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    [Serializable]
    public class MilestoneDate
    {
        public int dia;
        public int mes;
        public int anyo;

        public bool Valid { get { return ValidDate(dia, mes, anyo); } }

        public DateTime Date { get { return GetDate(); } }

        public MilestoneDate()
        {
            dia = 1;
            mes = 1;
            anyo = 2015;
        }

        private DateTime GetDate()
        {
            try
            {
                return new DateTime(anyo, mes, dia);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                // Out-of-range parts, for example dia 31 with mes 2, make the constructor throw,
                // so Date falls back to 1 January of year 1; read Valid to tell the two apart.
                return new DateTime(1, 1, 1);
            }
        }

        public static bool ValidDate(int dia, int mes, int anyo)
        {
            try
            {
                var fecha = new DateTime(anyo, mes, dia);
                return true;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return false;
            }
        }   
    }

    [Serializable]
    public class MilestoneDates
    {
        /// <summary>
        /// Seeded with one entry dated 1 January 2015, so a newly created list is not empty.
        /// </summary>
        public List<MilestoneDate> dates = new List<MilestoneDate>() { new MilestoneDate() };
    }
}
