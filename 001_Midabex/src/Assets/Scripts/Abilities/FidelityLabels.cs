namespace Assets.Scripts.Abilities
{
    /// <summary>
    /// Etiqueta de una habilidad que influye en la fidelidad
    /// </summary>
    public enum FidelityLabels
    {
    }
}
