using Domain.Administracao;

namespace Domain.interfaces
{
  public interface IPermissaoPorFuncionalidadeRepository
  {
    // null quando o perfil não tem permissão à funcionalidade.
    PermissaoPorFuncionalidadeBO ConsultaPermissao(int idPerfil, int idFuncionalidade);
  }
}
