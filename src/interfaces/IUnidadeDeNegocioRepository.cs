/*
 * Repository contract that looks up a business unit by its id.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
  public interface IUnidadeDeNegocioRepository
  {
    UnidadeDeNegocioBO ConsultaUnidade(int idUnidade);
  }
}
