/*
 * Groups the program's fixed values as nested static classes. They cover the supported banks with
 * their CNAB payment layout versions, the billing forms, import-line operation codes, system
 * parameter names, and single origin and record-type strings. The BancoVO instances are created
 * once and shared, so changing one of their properties changes it for every caller.
 */
using System.Linq;
using Constants.VO;
using Infra.TypeExtension;

namespace Constants
{
  public static class Constants
  {
    public static class Bancos
    {
      /// <summary>
      /// Each bank carries its three-digit code and the layout versions for the payments file and
      /// for its lots; codes 341 and 033 are also the ones Program uses to pick a deserializer.
      /// </summary>
      public static BancoVO BancoDoBrasil { get; } = new BancoVO { Codigo = "001", VersaoDoLayoutDoArquivoDePagamentos = 84, VersaoDoLayoutDoLoteDePagamentos = 42 };
      public static BancoVO Itau { get; } = new BancoVO { Codigo = "341", VersaoDoLayoutDoArquivoDePagamentos = 81, VersaoDoLayoutDoLoteDePagamentos = 40 };
      public static BancoVO Santander { get; } = new BancoVO { Codigo = "033", VersaoDoLayoutDoArquivoDePagamentos = 60, VersaoDoLayoutDoLoteDePagamentos = 31 };

      // O banco com suporte a remessas de pagamentos, ou null; "1" e "001" são o mesmo banco.
      public static BancoVO Banco(string codigoDoBanco)
      {
        // Compares codes as numbers through ToInt and checks BancoDoBrasil, Itau and Santander in
        // that order, taking the first match.
        return new[] { BancoDoBrasil, Itau, Santander }.FirstOrDefault(b => b.Codigo.ToInt() == codigoDoBanco.ToInt());
      }
    }

    public static class FormasDeCobranca
    {
      public const string Boleto = "Boleto";
      public const string Deposito = "Depósito";
      public const string Pix = "Pix";
      public const string Dinheiro = "Dinheiro";
      public const string Cheque = "Cheque";

      /// <summary>
      /// Opcoes keeps all five forms in their declared order.
      /// </summary>
      public static readonly string[] Opcoes = { Boleto, Deposito, Pix, Dinheiro, Cheque };
    }

    // As operações de cada linha de um arquivo de importação.
    public static class OperacoesInclusaoAlteracaoExclusao
    {
      public const string INCLUSAO = "I";
      public const string ALTERACAO = "A";
      public const string EXCLUSAO = "E";

      /// <summary>
      /// Holds the three one-letter codes in the same order as the constants above.
      /// </summary>
      public static readonly string[] operacoes = { INCLUSAO, ALTERACAO, EXCLUSAO };
    }

    // Nomes de parâmetros de sistema.
    public static class ParametrosDeSistema
    {
      public const string IS_PROTESTAR_VISIVEL = "IS_PROTESTAR_VISIVEL";
      public const string DIAS_PROTESTO = "DIAS_PROTESTO";
      public const string CONTA_CONTABIL_CLIENTES_MELMELIX = "CONTA_CONTABIL_CLIENTES_MELMELIX";
      public const string CONTA_CONTABIL_FORNECEDORES_MELMELIX = "CONTA_CONTABIL_FORNECEDORES_MELMELIX";
    }

    public static class OrigensDeCadastros
    {
      public const string Integracao = "Integração";
    }

    public static class TiposDeCadastros
    {
      public const string Titulo = "Título";
    }

    // Origens de lançamentos contábeis.
    public static class Origem
    {
      public const string ProvisaoDeJuros = "ProvisaoDeJuros";
    }
  }
}
