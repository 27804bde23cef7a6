/*
 * Declares listing an animal's MovimentosDeAnimalDTO.Item rows and deleting one movement, which
 * needs the animal id too.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMovimentoDeAnimalRepository
    {
        List<MovimentosDeAnimalDTO.Item> Lista(int idAnimal);
        void Exclui(int idMovimento, int idAnimal);
    }

}
