/*
 * Declares a lookup of a single weighing record by its id.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
  public interface IPesagemRepository
  {
    PesagemBO Consulta(int idPesagem);
  }
}
