using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
  public interface IContaAReceberRepository
  {
    List<ContaAReceberBO> Lista(IEnumerable<int> idsContasAReceber);
    void Exclui(IEnumerable<ContaAReceberBO> contasAReceber);
  }
}
