namespace Domain
{
  public static class Cp
  {
    public const string ClasseTributaria = "ClasseTributaria";
    public const string Codigo = "Codigo";
    public const string IdClasseTributaria = "IdClasseTributaria";
    public const string IdServicoISS = "IdServicoISS";
    public const string IdSituacaoTributaria = "IdSituacaoTributaria";
    public const string IndOp = "IndOp";
    public const string Nome = "Nome";
    public const string SituacaoTributaria = "SituacaoTributaria";
  }
}
