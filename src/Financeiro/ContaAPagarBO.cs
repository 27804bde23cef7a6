/*
 * Represents an account payable with its origin, form of charge and bar code, dates, principal,
 * discounts, provisioned interest and fine, ownership ids, document data, payments and supplier.
 * Fornecedor is loaded from the repository on first read and cached until IdFornecedor changes.
 * The amounts sit side by side: nothing here derives Valor from principal, discounts, interest and
 * fine, or checks Pagamentos against them.
 */
using System;
using System.Collections.Generic;
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class ContaAPagarBO : BasicBO
  {
    private string origem;
    public string Origem { get => origem; set { if (origem == value) return; origem = value; OnPropertyChanged(PropertyNames.Origem); } }

    private string formaDeCobranca;
    /// <summary>
    /// AutorizacaoDePagamentoBO matches this by exact string against the Deposito, Boleto and Pix
    /// constants; any other value fits none of its splits.
    /// </summary>
    public string FormaDeCobranca { get => formaDeCobranca; set { if (formaDeCobranca == value) return; formaDeCobranca = value; OnPropertyChanged(PropertyNames.FormaDeCobranca); } }

    private string codigoDeBarras;
    /// <summary>
    /// May be null; AutorizacaoDePagamentoBO treats null as empty and matches the leading
    /// characters to the paying bank's Codigo.
    /// </summary>
    public string CodigoDeBarras { get => codigoDeBarras; set { if (codigoDeBarras == value) return; codigoDeBarras = value; OnPropertyChanged(PropertyNames.CodigoDeBarras); } }

    private DateTime dataVencimento;
    public DateTime DataVencimento { get => dataVencimento; set { if (dataVencimento == value) return; dataVencimento = value; OnPropertyChanged(PropertyNames.DataVencimento); } }

    private decimal valorPrincipal;
    public decimal ValorPrincipal { get => valorPrincipal; set { if (valorPrincipal == value) return; valorPrincipal = value; OnPropertyChanged(PropertyNames.ValorPrincipal); } }

    private decimal valorDosDescontos;
    public decimal ValorDosDescontos { get => valorDosDescontos; set { if (valorDosDescontos == value) return; valorDosDescontos = value; OnPropertyChanged(PropertyNames.ValorDosDescontos); } }

    private decimal valorDosJurosProvisionados;
    public decimal ValorDosJurosProvisionados { get => valorDosJurosProvisionados; set { if (valorDosJurosProvisionados == value) return; valorDosJurosProvisionados = value; OnPropertyChanged(PropertyNames.ValorDosJurosProvisionados); } }

    private decimal valorDaMulta;
    public decimal ValorDaMulta { get => valorDaMulta; set { if (valorDaMulta == value) return; valorDaMulta = value; OnPropertyChanged(PropertyNames.ValorDaMulta); } }
    private int? idOrigem;
    /// <summary>
    /// Nullable, unlike IdFornecedor: null means no origin record is linked.
    /// </summary>
    public int? IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(PropertyNames.IdOrigem); } }

    private string tipo;
    public string Tipo { get => tipo; set { if (tipo == value) return; tipo = value; OnPropertyChanged(PropertyNames.Tipo); } }

    private int idEmpresa;
    public int IdEmpresa { get => idEmpresa; set { if (idEmpresa == value) return; idEmpresa = value; OnPropertyChanged(PropertyNames.IdEmpresa); } }

    private int? idUnidadeDeNegocio;
    public int? IdUnidadeDeNegocio { get => idUnidadeDeNegocio; set { if (idUnidadeDeNegocio == value) return; idUnidadeDeNegocio = value; OnPropertyChanged(PropertyNames.IdUnidadeDeNegocio); } }

    private int idAnoAgricola;
    public int IdAnoAgricola { get => idAnoAgricola; set { if (idAnoAgricola == value) return; idAnoAgricola = value; OnPropertyChanged(PropertyNames.IdAnoAgricola); } }

    private int idMoeda;
    public int IdMoeda { get => idMoeda; set { if (idMoeda == value) return; idMoeda = value; OnPropertyChanged(PropertyNames.IdMoeda); } }

    private string numeroDocumento;
    public string NumeroDocumento { get => numeroDocumento; set { if (numeroDocumento == value) return; numeroDocumento = value; OnPropertyChanged(PropertyNames.NumeroDocumento); } }

    private string numeroParcela;
    public string NumeroParcela { get => numeroParcela; set { if (numeroParcela == value) return; numeroParcela = value; OnPropertyChanged(PropertyNames.NumeroParcela); } }

    private string observacoes;
    public string Observacoes { get => observacoes; set { if (observacoes == value) return; observacoes = value; OnPropertyChanged(PropertyNames.Observacoes); } }

    private DateTime? dataEmissao;
    /// <summary>
    /// Only DataEmissao may be null; DataVencimento and DataFluxoDeCaixa always hold a value,
    /// default(DateTime) if never set.
    /// </summary>
    public DateTime? DataEmissao { get => dataEmissao; set { if (dataEmissao == value) return; dataEmissao = value; OnPropertyChanged(PropertyNames.DataEmissao); } }

    private DateTime dataFluxoDeCaixa;
    public DateTime DataFluxoDeCaixa { get => dataFluxoDeCaixa; set { if (dataFluxoDeCaixa == value) return; dataFluxoDeCaixa = value; OnPropertyChanged(PropertyNames.DataFluxoDeCaixa); } }

    private decimal valor;
    public decimal Valor { get => valor; set { if (valor == value) return; valor = value; OnPropertyChanged(PropertyNames.Valor); } }

    /// <summary>
    /// Get-only list filled by the caller; its payments are not summed or checked against Valor
    /// here.
    /// </summary>
    public List<PagamentoDeTituloBO> Pagamentos { get; } = new List<PagamentoDeTituloBO>();

    private int idFornecedor;
    /// <summary>
    /// Changing the id clears the cached supplier, so the next Fornecedor read loads the new one.
    /// </summary>
    public int IdFornecedor { get => idFornecedor; set { if (idFornecedor == value) return; idFornecedor = value; fornecedor = null; OnPropertyChanged(PropertyNames.IdFornecedor); } }

    private ClienteFornecedorBO fornecedor;
    /// <summary>
    /// Lazy load: returns the cache, else asks repositorio.ClientesFornecedores for idFornecedor;
    /// AutorizacaoDePagamentoBO reads it for each item it classifies, so one load serves every
    /// later read.
    /// </summary>
    public ClienteFornecedorBO Fornecedor
    {
      get
      {
        if (fornecedor != null) return fornecedor;
        fornecedor = repositorio.ClientesFornecedores.Consulta(idFornecedor);
        // The cache stays null after this throw, so each later read queries the repository again.
        if (fornecedor == null) throw new Exception("Fornecedor não encontrado!");
        // Keeps the supplier's own Repositorio if set; otherwise gives it this object's.
        fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
        return fornecedor;
      }
    }
  }
}
