/*
 * Holds a crop field's area and cost-center id. It loads the CentroDeCustoBO on first read and
 * caches it until the id changes.
 */
using System;
using Domain.ContabilidadeGerencial;
using Infra.repositorios.repUtils;

namespace Domain.PlanejamentoAgricola
{
  public class LavouraBO : BasicBO
  {
    private decimal area;
    public decimal Area { get => area; set { if (area == value) return; area = value; OnPropertyChanged(PropertyNames.Area); } }

    private int idCentroDeCusto;
    /// <summary>
    /// Clearing the cached object here makes the next read fetch the center for the new id.
    /// </summary>
    public int IdCentroDeCusto { get => idCentroDeCusto; set { if (idCentroDeCusto == value) return; idCentroDeCusto = value; centroDeCusto = null; OnPropertyChanged(PropertyNames.IdCentroDeCusto); } }

    private CentroDeCustoBO centroDeCusto;
    public CentroDeCustoBO CentroDeCusto
    {
      get
      {
        if (centroDeCusto != null) return centroDeCusto;
        centroDeCusto = repositorio.CentrosDeCustos.Consulta(idCentroDeCusto);
        // An id with no match throws here instead of returning null.
        if (centroDeCusto == null) throw new Exception($"Centro de custos {idCentroDeCusto} não encontrado!");
        centroDeCusto.Repositorio = centroDeCusto.Repositorio ?? repositorio;
        return centroDeCusto;
      }
    }
  }
}
