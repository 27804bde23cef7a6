/*
 * Records a transaction name and the user name tied to it; both setters raise PropertyChanged only
 * when the value really changes.
 */
using Infra.repositorios.repUtils;

namespace Domain.Administracao
{
  public class TransacaoRealizadaBO : BasicBO
  {
    private string transacao;
    public string Transacao { get => transacao; set { if (transacao == value) return; transacao = value; OnPropertyChanged(PropertyNames.Transacao); } }

    private string nomeDoUsuario;
    public string NomeDoUsuario { get => nomeDoUsuario; set { if (nomeDoUsuario == value) return; nomeDoUsuario = value; OnPropertyChanged(PropertyNames.NomeDoUsuario); } }
  }
}
