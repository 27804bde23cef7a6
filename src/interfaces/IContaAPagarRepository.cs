using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
  public interface IContaAPagarRepository
  {
    // Os títulos da unidade de negócio com a origem dada e IdOrigem entre os dois ids, com os seus pagamentos.
    List<ContaAPagarBO> ListaContasAPagarPorOrigem(int idUnidadeDeNegocio, string origem, int idOrigemInicial, int idOrigemFinal);
  }
}
