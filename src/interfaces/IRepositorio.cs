namespace Domain.interfaces
{
  public interface IRepositorio
  {
    IAnoAgricolaRepository AnosAgricolas { get; }
    ICentroDeCustoRepository CentrosDeCustos { get; }
    IClasseTributariaRepository ClassesTributarias { get; }
    IClienteFornecedorRepository ClientesFornecedores { get; }
    IItemDeEstoqueRepository ItensDeEstoque { get; }
    IItemDeImobilizadoRepository ItensDoImobilizado { get; }
    ILancamentoContabilRepository LancamentosContabeis { get; }
    ILavouraRepository Lavouras { get; }
    ILocalDeArmazenagemRepository LocaisDeArmazenagem { get; }
    IMunicipioRepository Municipios { get; }
    IOperacaoAgricolaRepository OperacoesAgricolas { get; }
    IOperadorRepository Operadores { get; }
    IParametroDeSistemaRepository ParametrosDeSistema { get; }
    ISituacaoTributariaRepository SituacoesTributarias { get; }
    IUnidadeDeNegocioRepository UnidadesDeNegocio { get; }
    IUsuarioRepository Usuarios { get; }

    void SubmitChanges();
  }
}
