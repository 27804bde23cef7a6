/*
 * Stores an event's class name, data text, creation time, source record and user, and computes
 * nothing: the creator must fill Dados and DataEHoraDaCriacao, which otherwise stay null and
 * default(DateTime).
 */
using System;
using Infra.repositorios.repUtils;

namespace Domain.Evento
{
  // Um fato do domínio a publicar: a classe que o descreve e os seus dados em JSON.
  public class EventoBO : BasicBO
  {
    private string classe;
    public string Classe { get => classe; set { if (classe == value) return; classe = value; OnPropertyChanged(PropertyNames.Classe); } }

    /// <summary>
    /// The setter only compares and stores, so any text is accepted, well-formed or not.
    /// </summary>
    private string dados;
    public string Dados { get => dados; set { if (dados == value) return; dados = value; OnPropertyChanged(PropertyNames.Dados); } }

    private DateTime dataEHoraDaCriacao;
    public DateTime DataEHoraDaCriacao { get => dataEHoraDaCriacao; set { if (dataEHoraDaCriacao == value) return; dataEHoraDaCriacao = value; OnPropertyChanged(PropertyNames.DataEHoraDaCriacao); } }

    private string origem;
    public string Origem { get => origem; set { if (origem == value) return; origem = value; OnPropertyChanged(PropertyNames.Origem); } }

    private int idOrigem;
    /// <summary>
    /// Paired with Origem; an unset IdOrigem reads 0.
    /// </summary>
    public int IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(PropertyNames.IdOrigem); } }

    private int idUsuario;
    public int IdUsuario { get => idUsuario; set { if (idUsuario == value) return; idUsuario = value; OnPropertyChanged(PropertyNames.IdUsuario); } }
  }
}
