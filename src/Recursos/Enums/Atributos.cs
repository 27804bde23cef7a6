/*
 * Three string constants, each valued as its own identifier.
 */
namespace Recursos.Enums
{
  public static class Atributos
  {
    public const string DataDeReferencia = "DataDeReferencia";
    public const string IdTaxa = "IdTaxa";
    public const string Valor = "Valor";
  }
}
