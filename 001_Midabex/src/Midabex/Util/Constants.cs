/*
 * Shared game constants; MonthNames has twelve entries, so month m maps to index m - 1, e.g. 3
 * gives index 2, Marzo.
 */
using System;

namespace Midabex.Util
{
	public static class Constants {
        public const int PRECIO_GUERRA = 5;

        public static readonly string[] MonthNames = "Enero,Febrero,Marzo,Abril,Mayo,Junio,Julio,Agosto,Septiembre,Octubre,Noviembre,Diciembre".Split(',');
	}
}
