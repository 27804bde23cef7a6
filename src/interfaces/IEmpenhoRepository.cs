/*
 * Declares one lookup of an empenho by its id.
 */
using Domain.Compras;

namespace Domain.interfaces
{
  public interface IEmpenhoRepository
  {
    EmpenhoBO ConsultaEmpenho(int idEmpenho);
  }
}
