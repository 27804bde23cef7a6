/*
 * Declares lookup by date, lookup-or-create, saving and cache clearing for agricultural years.
 */
using System;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
  public interface IAnoAgricolaRepository
  {
    AnoAgricolaBO ConsultaAno(DateTime data);
    AnoAgricolaBO ConsultaOuCriaAno(DateTime data);
    void SalvaAno(AnoAgricolaBO anoAgricola);
    void LimpaCache();
  }
}
