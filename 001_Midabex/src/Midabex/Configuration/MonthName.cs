namespace Midabex.Configuration
{
  /// <summary>
  /// Meses del año, con el valor de DateTime.Month (los nombres de Constants.MonthNames)
  /// </summary>
  public enum MonthName
  {
    Enero = 1, Febrero, Marzo, Abril, Mayo, Junio, Julio, Agosto, Septiembre, Octubre, Noviembre, Diciembre
  }
}
