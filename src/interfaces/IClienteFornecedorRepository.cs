/*
 * Declares lookup of one customer or supplier by id, and listing them all.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
  public interface IClienteFornecedorRepository
  {
    ClienteFornecedorBO Consulta(int idClienteFornecedor);
    List<ClienteFornecedorBO> ListaClientesFornecedores();
  }
}
