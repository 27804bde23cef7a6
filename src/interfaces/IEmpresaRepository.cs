using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
  public interface IEmpresaRepository
  {
    EmpresaBO ConsultaEmpresa(int idEmpresa);
    // As empresas a que o usuário da sessão tem acesso.
    List<EmpresaBO> ListaEmpresasPermitidas();
  }
}
