/*
 * A user business object with a name, e-mail, profile id and the decimal ValorAlcadaCompras. Like
 * the other BOs, each setter skips equal values and otherwise notifies with the matching
 * PropertyNames entry.
 */
using Infra.repositorios.repUtils;

namespace Domain.Administracao
{
  public class UsuarioBO : BasicBO
  {
    private string nome;
    public string Nome { get => nome; set { if (nome == value) return; nome = value; OnPropertyChanged(PropertyNames.Nome); } }

    private string email;
    public string Email { get => email; set { if (email == value) return; email = value; OnPropertyChanged(PropertyNames.Email); } }

    private int idPerfil;
    public int IdPerfil { get => idPerfil; set { if (idPerfil == value) return; idPerfil = value; OnPropertyChanged(PropertyNames.IdPerfil); } }

    private decimal valorAlcadaCompras;
    public decimal ValorAlcadaCompras { get => valorAlcadaCompras; set { if (valorAlcadaCompras == value) return; valorAlcadaCompras = value; OnPropertyChanged(PropertyNames.ValorAlcadaCompras); } }
  }
}
