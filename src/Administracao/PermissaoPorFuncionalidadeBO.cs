namespace Domain.Administracao
{
  // A permissão de um perfil a uma funcionalidade; a sua existência é a permissão.
  public class PermissaoPorFuncionalidadeBO : BasicBO
  {
  }
}
