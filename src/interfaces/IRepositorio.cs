namespace Domain.interfaces
{
  public interface IRepositorio
  {
    IAnoAgricolaRepository AnosAgricolas { get; }
    ICentroDeCustoRepository CentrosDeCustos { get; }
    ILancamentoContabilRepository LancamentosContabeis { get; }
    ILavouraRepository Lavouras { get; }
    IUnidadeDeNegocioRepository UnidadesDeNegocio { get; }

    void SubmitChanges();
  }
}
