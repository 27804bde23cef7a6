/*
 * Pix key types as shared instances; the codes are two-character strings, so "01" keeps its
 * leading zero and differs from "1".
 */
namespace Constants.VO
{
  public class TipoDeChavePixVO
  {
    public string Codigo { get; set; }

    public static TipoDeChavePixVO Tipo01Telefone { get; } = new TipoDeChavePixVO { Codigo = "01" };
    public static TipoDeChavePixVO Tipo03CpfCnpj { get; } = new TipoDeChavePixVO { Codigo = "03" };
    public static TipoDeChavePixVO Tipo05DadosBancarios { get; } = new TipoDeChavePixVO { Codigo = "05" };
  }
}
