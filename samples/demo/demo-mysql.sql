CREATE TABLE Contacts (ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100) NOT NULL, Phone VARCHAR(20), City VARCHAR(60));
CREATE PROCEDURE ContactsCount(IN pCity VARCHAR(60), OUT pTotal INT)
BEGIN
    SELECT COUNT(*) INTO pTotal FROM Contacts WHERE City = pCity;
END;
INSERT INTO Contacts (Name, Phone, City) VALUES ('Смирнова Анна', '+7 495 100-20-30', 'Москва');
INSERT INTO Contacts (Name, Phone, City) VALUES ('Кузнецов Олег', '+7 812 200-30-40', 'Санкт-Петербург');
INSERT INTO Contacts (Name, Phone, City) VALUES ('Васильева Ольга', '+7 495 300-40-50', 'Москва');
SELECT COUNT(*) FROM Contacts;
