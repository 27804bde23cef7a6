using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
  public interface IRequisicaoDeCompraRepository
  {
    // As requisições que contêm algum dos itens dados.
    List<RequisicaoDeCompraBO> ListaRequisicoesContendo(IEnumerable<int> idsItensDeRequisicao);
  }
}
