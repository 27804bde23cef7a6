using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
  public interface IEmpresaRepository
  {
    EmpresaBO ConsultaEmpresa(int idEmpresa);
  }
}
