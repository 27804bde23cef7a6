/*
 * Collects authorized accounts payable and splits them by form of charge and by whether the
 * payee's bank matches the paying bank. Itens holds the entries and ValorAutorizado sums them.
 * Each split property filters Itens anew on every read, using the ContaAPagar's FormaDeCobranca,
 * bar code or supplier data, so ContaAPagar, Fornecedor and ContaCorrente.Banco must be available
 * before any split is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra.repositorios.repUtils;
using static Constants.Constants;

namespace Domain.Financeiro
{
  // Títulos a pagar autorizados para pagamento numa data, pela conta corrente pagadora.
  public class AutorizacaoDePagamentoBO : BasicBO
  {
    private DateTime dataDeReferencia;
    public DateTime DataDeReferencia { get => dataDeReferencia; set { if (dataDeReferencia == value) return; dataDeReferencia = value; OnPropertyChanged(PropertyNames.DataDeReferencia); } }

    private ContaCorrenteBO contaCorrente;
    public ContaCorrenteBO ContaCorrente { get => contaCorrente; set { if (contaCorrente == value) return; contaCorrente = value; OnPropertyChanged(PropertyNames.ContaCorrente); } }

    public List<Item> Itens { get; } = new List<Item>();

    /// <summary>
    /// Sums only the items' own authorized amounts; empty Itens gives 0, and items of 100.00 and
    /// 50.50 give 150.50.
    /// </summary>
    public decimal ValorAutorizado => Itens.Sum(i => i.ValorAutorizado);

    public List<Item> DepositosEmContaCorrente => porFormaDeCobranca(FormasDeCobranca.Deposito);

    public List<Item> TitulosEmCobranca => porFormaDeCobranca(FormasDeCobranca.Boleto);

    /// <summary>
    /// Null, empty or whitespace keys count as no key, so every Pix item lands in exactly one of
    /// this list and TransferenciasPixSemChave.
    /// </summary>
    public List<Item> TransferenciasPixComChave => porFormaDeCobranca(FormasDeCobranca.Pix).Where(i => !string.IsNullOrWhiteSpace(i.ContaAPagar.Fornecedor.DadosPix.Chave)).ToList();

    public List<Item> TransferenciasPixSemChave => porFormaDeCobranca(FormasDeCobranca.Pix).Where(i => string.IsNullOrWhiteSpace(i.ContaAPagar.Fornecedor.DadosPix.Chave)).ToList();

    public IEnumerable<Item> DepositosEmContaCorrenteDoProprioBanco => DepositosEmContaCorrente.Where(isDepositoNoProprioBanco);

    public IEnumerable<Item> DepositosEmContaCorrenteDeOutrosBancos => DepositosEmContaCorrente.Where(i => !isDepositoNoProprioBanco(i));

    // O código de barras de um boleto começa pelo código do banco cobrador.
    public IEnumerable<Item> TitulosEmCobrancaNoProprioBanco => TitulosEmCobranca.Where(isTituloNoProprioBanco);

    public IEnumerable<Item> TitulosEmCobrancaEmOutrosBancos => TitulosEmCobranca.Where(i => !isTituloNoProprioBanco(i));

    /// <summary>
    /// Exact, case-sensitive match; items whose form is none of the three constants appear in no
    /// split list.
    /// </summary>
    private List<Item> porFormaDeCobranca(string formaDeCobranca) => Itens.Where(i => i.ContaAPagar.FormaDeCobranca == formaDeCobranca).ToList();

    /// <summary>
    /// Looks only at the supplier's first account; no accounts or no bank gives null, which counts
    /// as another bank unless the paying bank's Codigo is itself null.
    /// </summary>
    private bool isDepositoNoProprioBanco(Item item) => item.ContaAPagar.Fornecedor.ContasCorrentes?.FirstOrDefault()?.Banco?.Codigo == ContaCorrente.Banco.Codigo;

    /// <summary>
    /// A null bar code becomes empty; with Codigo "123" a bar code starting "123" counts as own
    /// bank, and an empty Codigo makes every title count.
    /// </summary>
    private bool isTituloNoProprioBanco(Item item) => (item.ContaAPagar.CodigoDeBarras ?? string.Empty).StartsWith(ContaCorrente.Banco.Codigo);

    /// <summary>
    /// IdContaAPagar and ContaAPagar are set separately, and changing one does not update the
    /// other.
    /// </summary>
    public class Item : BasicBO
    {
      private int idAutorizacao;
      public int IdAutorizacao { get => idAutorizacao; set { if (idAutorizacao == value) return; idAutorizacao = value; OnPropertyChanged(PropertyNames.IdAutorizacao); } }

      private int idContaAPagar;
      public int IdContaAPagar { get => idContaAPagar; set { if (idContaAPagar == value) return; idContaAPagar = value; OnPropertyChanged(PropertyNames.IdContaAPagar); } }

      private decimal valorAutorizado;
      public decimal ValorAutorizado { get => valorAutorizado; set { if (valorAutorizado == value) return; valorAutorizado = value; OnPropertyChanged(PropertyNames.ValorAutorizado); } }

      private ContaAPagarBO contaAPagar;
      public ContaAPagarBO ContaAPagar { get => contaAPagar; set { if (contaAPagar == value) return; contaAPagar = value; OnPropertyChanged(PropertyNames.ContaAPagar); } }
    }
  }
}
