/*
 * Declares a lookup of a single tax situation by its id.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
  public interface ISituacaoTributariaRepository
  {
    SituacaoTributariaBO ConsultaSituacaoTributaria(int idSituacaoTributaria);
  }
}
