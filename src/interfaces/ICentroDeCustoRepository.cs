/*
 * Declares pool creation and list or single lookups of cost centers by id.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
  public interface ICentroDeCustoRepository
  {
    void CriaPool();
    List<CentroDeCustoBO> Lista(IEnumerable<int> idsCentrosDeCustos);
    CentroDeCustoBO Consulta(int idCentroDeCustos);
  }
}
