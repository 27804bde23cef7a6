namespace Domain.interfaces
{
  public interface IRepositorio
  {
    IAnoAgricolaRepository AnosAgricolas { get; }
    ICentroDeCustoRepository CentrosDeCustos { get; }
    IClienteFornecedorRepository ClientesFornecedores { get; }
    ILancamentoContabilRepository LancamentosContabeis { get; }
    ILavouraRepository Lavouras { get; }
    IMunicipioRepository Municipios { get; }
    IParametroDeSistemaRepository ParametrosDeSistema { get; }
    IUnidadeDeNegocioRepository UnidadesDeNegocio { get; }

    void SubmitChanges();
  }
}
