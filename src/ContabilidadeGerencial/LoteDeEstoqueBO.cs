/*
 * Holds one stock batch: item id, batch number and an optional expiry date. Descricao is derived
 * from Numero and DataDeValidade, so the setters of those two also notify Descricao and bound
 * views refresh the label. Atualiza copies the DTO values and its TimeStamp.
 */
using System;
using DataTransfer.DTO;
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class LoteDeEstoqueBO : BasicBO
  {
    private int _idItemDeEstoque;
    public int IdItemDeEstoque
    {
      get => _idItemDeEstoque;
      set
      {
        if (_idItemDeEstoque == value)
          return;

        _idItemDeEstoque = value;

        OnPropertyChanged(PropertyNames.IdItemDeEstoque);
      }
    }

    private string _numero;
    public string Numero
    {
      get => _numero;
      set
      {
        if (string.Equals(_numero, value, StringComparison.Ordinal))
          return;

        _numero = value;

        // Descricao has no backing field and is recomputed on each read, so this setter must
        // announce it too.
        OnPropertyChanged(PropertyNames.Descricao);
        OnPropertyChanged(PropertyNames.Numero);
      }
    }

    private DateTime? _dataDeValidade;
    public DateTime? DataDeValidade
    {
      get => _dataDeValidade;
      set
      {
        // Nullable equality treats two nulls as equal, so clearing an already empty date raises
        // nothing.
        if (_dataDeValidade == value)
          return;

        _dataDeValidade = value;

        OnPropertyChanged(PropertyNames.Descricao);
        OnPropertyChanged(PropertyNames.DataDeValidade);
      }
    }

    public string Descricao
    {
      get
      {
        if (DataDeValidade.HasValue)
          return $"{Numero} - Validade {DataDeValidade:dd/MM/yy}";

        return Numero;
      }
    }

    public void Atualiza(LoteDeEstoqueDTO loteDTO)
    {
      this.DataDeValidade = loteDTO.DataDeValidade;
      this.IdItemDeEstoque = loteDTO.IdItemDeEstoque;
      this.Numero = loteDTO.Numero;
      this.TimeStamp = loteDTO.TimeStamp;
    }
  }
}
