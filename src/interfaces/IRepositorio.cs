/*
 * Gathers one repository per entity kind behind a single object, so callers reach every data
 * source through one reference instead of holding many. Besides the repositories it exposes a
 * database name, a method that submits pending changes, and Associa, which hands this repository
 * to business objects that lack one. The interface does not say whether the repository instances
 * are shared or created on each access.
 */
using System.Collections.Generic;

namespace Domain.interfaces
{
  public interface IRepositorio
  {
    /// <summary>
    /// Every property here has only a getter, so callers cannot replace a repository through this
    /// interface.
    /// </summary>
    IAnoAgricolaRepository AnosAgricolas { get; }
    ICentroDeCustoRepository CentrosDeCustos { get; }
    IClasseTributariaRepository ClassesTributarias { get; }
    IClienteFornecedorRepository ClientesFornecedores { get; }
    IConfirmacaoDeEntregaRepository ConfirmacoesDeEntrega { get; }
    IContaAPagarRepository ContasAPagar { get; }
    IContaAReceberRepository ContasAReceber { get; }
    IContaContabilRepository ContasContabeis { get; }
    IContratoDeVendaDeGraosRepository ContratosDeVendaDeGraos { get; }
    IDocumentoEmMoedaEstrangeiraRepository DocumentosEmMoedaEstrangeira { get; }
    IEmpenhoRepository Empenhos { get; }
    IEmpresaRepository Empresas { get; }
    IEntregaDeCompraRepository EntregasDeCompras { get; }
    IHistoricoDeHorimetroOdometroRepository HistoricosDeHorimetrosOdometros { get; }
    IInscricaoEstadualRepository InscricoesEstaduais { get; }
    IItemDeEstoqueRepository ItensDeEstoque { get; }
    IItemDeImobilizadoRepository ItensDoImobilizado { get; }
    ILancamentoContabilRepository LancamentosContabeis { get; }
    ILavouraRepository Lavouras { get; }
    ILocalDeArmazenagemRepository LocaisDeArmazenagem { get; }
    ILoteDeEstoqueRepository LotesDeEstoque { get; }
    IMedicaoDeServicoRepository MedicoesDeServicos { get; }
    IModeloDeEmailRepository ModelosDeEmails { get; }
    IMoedaRepository Moedas { get; }
    IMovimentoDeEstoqueRepository MovimentosDeEstoque { get; }
    IMunicipioRepository Municipios { get; }
    INaturezaDeOperacaoRepository NaturezasDeOperacao { get; }
    IOperacaoAgricolaRepository OperacoesAgricolas { get; }
    IOperadorRepository Operadores { get; }
    IOrdemDeCompraRepository OrdensDeCompras { get; }
    IParametroDeSistemaRepository ParametrosDeSistema { get; }
    IPedidoDeVendaRepository PedidosDeVenda { get; }
    IPermissaoPorFuncionalidadeRepository PermissoesPorFuncionalidade { get; }
    IPesagemRepository Pesagens { get; }
    IRecebimentoDeTituloRepository RecebimentosDeTitulos { get; }
    IRequisicaoDeCompraRepository RequisicoesDeCompras { get; }
    ISituacaoTributariaRepository SituacoesTributarias { get; }
    ITransacaoRealizadaRepository TransacoesRealizadas { get; }
    IUnidadeDeMedidaRepository UnidadesDeMedida { get; }
    IUnidadeDeNegocioRepository UnidadesDeNegocio { get; }
    IUsuarioRepository Usuarios { get; }
    IValorDeMoedaRepository ValoresDeMoedas { get; }

    /// <summary>
    /// A read-only name for the backing database; the interface gives no format or rule for its
    /// value.
    /// </summary>
    string DatabaseName { get; }

    /// <summary>
    /// Takes no arguments, so it acts on whatever changes are pending in the repository as a whole,
    /// not on one entity set, and the interface states no behaviour for a failed submission.
    /// </summary>
    void SubmitChanges();

    // Entrega este repositório aos BOs que ainda não têm um.
    void Associa(IEnumerable<BasicBO> bos);
  }
}
