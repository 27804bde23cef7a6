/*
 * Groups string constants whose values repeat their own identifiers, so property names can be used
 * without literal strings.
 */
namespace GeneratedCode.DAO
{
  public static class ModelProperty
  {
    public const string CsrtNFeHomologacao = "CsrtNFeHomologacao";
    public const string CsrtNFeProducao = "CsrtNFeProducao";
    public const string IdCsrtNFeHomologacao = "IdCsrtNFeHomologacao";
    public const string IdCsrtNFeProducao = "IdCsrtNFeProducao";
    public const string Nome = "Nome";
    public const string Sigla = "Sigla";
  }
}
