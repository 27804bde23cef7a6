/*
 * Holds shared instances for six CNAB 240 payment forms, each identified only by its numeric code.
 */
namespace Constants.VO
{
  // Formas de lançamento do CNAB 240 (FEBRABAN G029).
  public class FormaDePagamentoRemessaBancariaVO
  {
    /// <summary>
    /// This is the same two-digit number Program parses from characters 12 and 13 of a lot header,
    /// so 45 there is PixTransferencia and 30 is TitulosProprioBanco.
    /// </summary>
    public int Codigo { get; set; }

    public static FormaDePagamentoRemessaBancariaVO CreditoEmContaCorrenteProprioBanco { get; } = new FormaDePagamentoRemessaBancariaVO { Codigo = 1 };
    public static FormaDePagamentoRemessaBancariaVO DocC { get; } = new FormaDePagamentoRemessaBancariaVO { Codigo = 3 };
    public static FormaDePagamentoRemessaBancariaVO TitulosProprioBanco { get; } = new FormaDePagamentoRemessaBancariaVO { Codigo = 30 };
    public static FormaDePagamentoRemessaBancariaVO TitulosOutrosBancos { get; } = new FormaDePagamentoRemessaBancariaVO { Codigo = 31 };
    public static FormaDePagamentoRemessaBancariaVO TedOutroTitular { get; } = new FormaDePagamentoRemessaBancariaVO { Codigo = 41 };
    public static FormaDePagamentoRemessaBancariaVO PixTransferencia { get; } = new FormaDePagamentoRemessaBancariaVO { Codigo = 45 };
  }
}
