/*
 * Declares one lookup of hour-meter and odometer history records for several fixed-asset item ids.
 */
using System.Collections.Generic;
using Domain.Imobilizado;

namespace Domain.interfaces
{
  public interface IHistoricoDeHorimetroOdometroRepository
  {
    List<HistoricoDeHorimetroOdometroBO> ListaHistoricos(IEnumerable<int> idsItensDeImobilizado);
  }
}
