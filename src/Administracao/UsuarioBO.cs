namespace Domain.Administracao
{
  public class UsuarioBO : BasicBO
  {
  }
}
