using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
  public interface IContaAReceberRepository
  {
    List<ContaAReceberBO> Lista(IEnumerable<int> idsContasAReceber);
    void Exclui(IEnumerable<ContaAReceberBO> contasAReceber);
    // Os títulos da unidade de negócio com a origem dada e IdOrigem entre os dois ids, com os seus recebimentos.
    List<ContaAReceberBO> ListaContasAReceberPorOrigem(int idUnidadeDeNegocio, string origem, int idOrigemInicial, int idOrigemFinal);
  }
}
