/*
 * String constants naming entity fields, each equal to its own identifier, so code names a field
 * without a bare literal and a misspelt constant fails to compile.
 */
namespace Domain
{
  public static class EntityFieldID
  {
    public const string CreditoIcms = "CreditoIcms";
    public const string CreditoIcmsST = "CreditoIcmsST";
    public const string CreditoIpi = "CreditoIpi";
    public const string ForaDoEstado = "ForaDoEstado";
    public const string IdContaCorrente = "IdContaCorrente";
    public const string IdEmpresa = "IdEmpresa";
    public const string IdUsuario = "IdUsuario";
    public const string Natureza = "Natureza";
    public const string Nome = "Nome";
    public const string UtilizavelEmCTe = "UtilizavelEmCTe";
    public const string UtilizavelEmNFSe = "UtilizavelEmNFSe";
  }
}
