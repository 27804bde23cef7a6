/*
 * Groups string constants whose values equal their identifiers, naming fields such as the import
 * id, transaction date, error description, sequence numbers and type, so callers need no literal
 * strings.
 */
namespace Domain.Integracao
{
  public static class TP
  {
    public const string Dados = "Dados";
    public const string DataDaTransacao = "DataDaTransacao";
    public const string DataEHora = "DataEHora";
    public const string DescricaoDoErro = "DescricaoDoErro";
    public const string IdContaContabil = "IdContaContabil";
    public const string IdImportacao = "IdImportacao";
    public const string IdUnidadeDeNegocio = "IdUnidadeDeNegocio";
    public const string IdUsuario = "IdUsuario";
    public const string Sequencia = "Sequencia";
    public const string SequenciaDoItem = "SequenciaDoItem";
    public const string Sumario = "Sumario";
    public const string Tipo = "Tipo";
  }
}
