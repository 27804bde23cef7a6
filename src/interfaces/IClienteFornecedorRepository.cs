using Domain.Financeiro;

namespace Domain.interfaces
{
  public interface IClienteFornecedorRepository
  {
    ClienteFornecedorBO Consulta(int idClienteFornecedor);
  }
}
