using Domain.Administracao;

namespace Domain.interfaces
{
  public interface IUsuarioRepository
  {
    UsuarioBO ConsultaUsuarioDaSessao();
  }
}
