/*
 * An NF-e event type identified by its display name; one shared instance is defined.
 */
namespace Constants.VO
{
  public class TipoDeEventoNFeVO
  {
    public string Nome { get; set; }

    public static TipoDeEventoNFeVO AverbacaoDeExportacao { get; } = new TipoDeEventoNFeVO { Nome = "Averbação para Exportação" };
  }
}
