using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Imobilizado
{
  // As leituras de horímetro/odômetro registradas de um veículo ou máquina.
  public class HistoricoDeHorimetroOdometroBO : BasicBO
  {
    public ItemDeImobilizadoBO Item { get; set; }

    public List<Leitura> Leituras { get; } = new List<Leitura>();

    // Uma nova leitura não pode ser menor que a última anterior à data nem maior que a primeira posterior a ela.
    public void Valida(DateTime data, int leitura)
    {
      var anterior = Leituras.Where(l => l.Data <= data).OrderByDescending(l => l.Data).FirstOrDefault();
      if (anterior != null && leitura < anterior.Valor)
        throw new Exception($"A leitura {leitura} do horímetro/odômetro do item {Item.Id} é menor que a de {anterior.Data:dd/MM/yyyy} ({anterior.Valor})!");
      var posterior = Leituras.Where(l => l.Data > data).OrderBy(l => l.Data).FirstOrDefault();
      if (posterior != null && leitura > posterior.Valor)
        throw new Exception($"A leitura {leitura} do horímetro/odômetro do item {Item.Id} é maior que a de {posterior.Data:dd/MM/yyyy} ({posterior.Valor})!");
    }

    public class Leitura
    {
      public DateTime Data { get; set; }
      public int Valor { get; set; }
    }
  }
}
