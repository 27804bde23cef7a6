using System.Linq;
using Constants.VO;
using Infra.TypeExtension;

namespace Constants
{
  public static class Constants
  {
    public static class Bancos
    {
      public static BancoVO BancoDoBrasil { get; } = new BancoVO { Codigo = "001", VersaoDoLayoutDoArquivoDePagamentos = 84, VersaoDoLayoutDoLoteDePagamentos = 42 };
      public static BancoVO Itau { get; } = new BancoVO { Codigo = "341", VersaoDoLayoutDoArquivoDePagamentos = 81, VersaoDoLayoutDoLoteDePagamentos = 40 };
      public static BancoVO Santander { get; } = new BancoVO { Codigo = "033", VersaoDoLayoutDoArquivoDePagamentos = 60, VersaoDoLayoutDoLoteDePagamentos = 31 };

      // O banco com suporte a remessas de pagamentos, ou null; "1" e "001" são o mesmo banco.
      public static BancoVO Banco(string codigoDoBanco)
      {
        return new[] { BancoDoBrasil, Itau, Santander }.FirstOrDefault(b => b.Codigo.ToInt() == codigoDoBanco.ToInt());
      }
    }

    public static class FormasDeCobranca
    {
      public const string Boleto = "Boleto";
      public const string Deposito = "Depósito";
      public const string Pix = "Pix";
    }
  }
}
