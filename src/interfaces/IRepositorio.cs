namespace Domain.interfaces
{
  public interface IRepositorio
  {
    IAnoAgricolaRepository AnosAgricolas { get; }
    ICentroDeCustoRepository CentrosDeCustos { get; }
    IClasseTributariaRepository ClassesTributarias { get; }
    IClienteFornecedorRepository ClientesFornecedores { get; }
    IConfirmacaoDeEntregaRepository ConfirmacoesDeEntrega { get; }
    IContaAReceberRepository ContasAReceber { get; }
    IContaContabilRepository ContasContabeis { get; }
    IContratoDeVendaDeGraosRepository ContratosDeVendaDeGraos { get; }
    IInscricaoEstadualRepository InscricoesEstaduais { get; }
    IItemDeEstoqueRepository ItensDeEstoque { get; }
    IItemDeImobilizadoRepository ItensDoImobilizado { get; }
    ILancamentoContabilRepository LancamentosContabeis { get; }
    ILavouraRepository Lavouras { get; }
    ILocalDeArmazenagemRepository LocaisDeArmazenagem { get; }
    ILoteDeEstoqueRepository LotesDeEstoque { get; }
    IMovimentoDeEstoqueRepository MovimentosDeEstoque { get; }
    IMunicipioRepository Municipios { get; }
    INaturezaDeOperacaoRepository NaturezasDeOperacao { get; }
    IOperacaoAgricolaRepository OperacoesAgricolas { get; }
    IOperadorRepository Operadores { get; }
    IParametroDeSistemaRepository ParametrosDeSistema { get; }
    IPedidoDeVendaRepository PedidosDeVenda { get; }
    IRecebimentoDeTituloRepository RecebimentosDeTitulos { get; }
    ISituacaoTributariaRepository SituacoesTributarias { get; }
    IUnidadeDeMedidaRepository UnidadesDeMedida { get; }
    IUnidadeDeNegocioRepository UnidadesDeNegocio { get; }
    IUsuarioRepository Usuarios { get; }

    void SubmitChanges();
  }
}
