/*
 * Looks up users: the current session's user, one by name, or several by id.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
  public interface IUsuarioRepository
  {
    UsuarioBO ConsultaUsuarioDaSessao();
    UsuarioBO Consulta(string nomeDoUsuario);
    List<UsuarioBO> ListaUsuarios(IEnumerable<int> idsUsuarios);
  }
}
