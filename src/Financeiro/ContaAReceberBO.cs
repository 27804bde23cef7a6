/*
 * Represents an account receivable with amount received, origin and type, ownership ids, document
 * data, dates, principal with interest, fine, other additions and discounts to apply, protest
 * settings, receipts and client. Cliente is loaded from the repository on first read and cached
 * until IdCliente changes. No total is computed here: principal, additions and discounts are
 * stored apart, and ValorRecebido is not derived from Recebimentos.
 */
using System;
using System.Collections.Generic;
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class ContaAReceberBO : BasicBO
  {
    private decimal valorRecebido;
    /// <summary>
    /// Stored on its own; adding to Recebimentos leaves it unchanged, so the caller keeps the two
    /// in step.
    /// </summary>
    public decimal ValorRecebido { get => valorRecebido; set { if (valorRecebido == value) return; valorRecebido = value; OnPropertyChanged(PropertyNames.ValorRecebido); } }
    private int? idOrigem;
    /// <summary>
    /// Nullable, unlike IdCliente: null means no origin record is linked.
    /// </summary>
    public int? IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(PropertyNames.IdOrigem); } }

    private string origem;
    public string Origem { get => origem; set { if (origem == value) return; origem = value; OnPropertyChanged(PropertyNames.Origem); } }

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
    /// Only DataEmissao may be null; DataFluxoDeCaixa and DataVencimento read default(DateTime)
    /// when never set.
    /// </summary>
    public DateTime? DataEmissao { get => dataEmissao; set { if (dataEmissao == value) return; dataEmissao = value; OnPropertyChanged(PropertyNames.DataEmissao); } }

    private DateTime dataFluxoDeCaixa;
    public DateTime DataFluxoDeCaixa { get => dataFluxoDeCaixa; set { if (dataFluxoDeCaixa == value) return; dataFluxoDeCaixa = value; OnPropertyChanged(PropertyNames.DataFluxoDeCaixa); } }

    private DateTime dataVencimento;
    public DateTime DataVencimento { get => dataVencimento; set { if (dataVencimento == value) return; dataVencimento = value; OnPropertyChanged(PropertyNames.DataVencimento); } }

    private decimal valorPrincipal;
    /// <summary>
    /// Principal and its adjustments stay separate: principal 1000, interest 10, fine 20, other 5
    /// and discount 15 are kept as five values and never combined into 1020 here.
    /// </summary>
    public decimal ValorPrincipal { get => valorPrincipal; set { if (valorPrincipal == value) return; valorPrincipal = value; OnPropertyChanged(PropertyNames.ValorPrincipal); } }

    private decimal valorDosJurosAReceber;
    public decimal ValorDosJurosAReceber { get => valorDosJurosAReceber; set { if (valorDosJurosAReceber == value) return; valorDosJurosAReceber = value; OnPropertyChanged(PropertyNames.ValorDosJurosAReceber); } }

    private decimal valorDaMultaAReceber;
    public decimal ValorDaMultaAReceber { get => valorDaMultaAReceber; set { if (valorDaMultaAReceber == value) return; valorDaMultaAReceber = value; OnPropertyChanged(PropertyNames.ValorDaMultaAReceber); } }

    private decimal valorDeOutrosAcrescimosAReceber;
    public decimal ValorDeOutrosAcrescimosAReceber { get => valorDeOutrosAcrescimosAReceber; set { if (valorDeOutrosAcrescimosAReceber == value) return; valorDeOutrosAcrescimosAReceber = value; OnPropertyChanged(PropertyNames.ValorDeOutrosAcrescimosAReceber); } }

    private decimal valorDosDescontosAAplicar;
    public decimal ValorDosDescontosAAplicar { get => valorDosDescontosAAplicar; set { if (valorDosDescontosAAplicar == value) return; valorDosDescontosAAplicar = value; OnPropertyChanged(PropertyNames.ValorDosDescontosAAplicar); } }

    private bool isProtestar;
    /// <summary>
    /// Same protest pair as on ClienteFornecedorBO but stored per receivable; nothing here copies
    /// the client's values in.
    /// </summary>
    public bool IsProtestar { get => isProtestar; set { if (isProtestar == value) return; isProtestar = value; OnPropertyChanged(PropertyNames.IsProtestar); } }

    private int diasProtesto;
    /// <summary>
    /// Not tied to IsProtestar: a nonzero DiasProtesto may stand while IsProtestar is false.
    /// </summary>
    public int DiasProtesto { get => diasProtesto; set { if (diasProtesto == value) return; diasProtesto = value; OnPropertyChanged(PropertyNames.DiasProtesto); } }

    /// <summary>
    /// Get-only list filled by the caller.
    /// </summary>
    public List<RecebimentoDeTituloBO> Recebimentos { get; } = new List<RecebimentoDeTituloBO>();

    private int idCliente;
    /// <summary>
    /// Changing the id clears the cached client, so the next Cliente read loads the new one;
    /// setting the same id keeps the cache.
    /// </summary>
    public int IdCliente { get => idCliente; set { if (idCliente == value) return; idCliente = value; cliente = null; OnPropertyChanged(PropertyNames.IdCliente); } }

    private ClienteFornecedorBO cliente;
    /// <summary>
    /// Lazy load through the same ClientesFornecedores query used for suppliers, so any party id is
    /// accepted whatever its IsCliente flag says.
    /// </summary>
    public ClienteFornecedorBO Cliente
    {
      get
      {
        if (cliente != null) return cliente;
        cliente = repositorio.ClientesFornecedores.Consulta(idCliente);
        // A null result throws and leaves the cache null, so the next read queries again.
        if (cliente == null) throw new Exception("Cliente não encontrado!");
        // Keeps the client's own Repositorio if set; otherwise gives it this object's.
        cliente.Repositorio = cliente.Repositorio ?? repositorio;
        return cliente;
      }
    }
  }
}
